/*
 * Path purpose and movement style codes; both enums give explicit values starting at 0.
 */
namespace BattleLogic
{
    public enum PathType
    {
        PT_DEFAULT = 0,
        PT_TASK = 1,       //任务寻找路线
        PT_NPCCLICK = 2,       //NPC点击自动寻路
    }

    public enum PathWay
    {
        PW_Run = 0,   
        PW_Walk = 1,
        PW_WalkInside = 2,
        PW_WalkOutside = 3,
    }
}
