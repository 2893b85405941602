/// <summary>
/// Scene event codes 0 to 5, and Vec2, an integer two-component point.
/// </summary>
public enum SceneEvent
{
    SEvt_Invaild = 0,
    SEvt_Phantom = 1,  //幻化状态
    SEvt_Crazy = 2,    //怪物狂暴状态
    SEvt_Dead = 3,     //实体死亡跳转场景触发器
    SEvt_MoveTo = 4,   //实体蹭这跳转场景触发器
    SEvt_PosLimit = 5, //实体跳转场景后存活期间的位置约束
}

public struct Vec2
{
    public int x;
    public int y;
}
