namespace BattleLogic
{
    //制作如何预测其他玩家的逻辑
    public class PredictLSGame : LSGame
    {
        //预测的其他玩家帧数据是由srv给出
        public PredictLSGame() :
                base()
        {
        }
    }
}
