/// <summary>
/// Numbered from 0 with Patrol first.
/// </summary>
public enum NoBattleAction
{
    Patrol,                         //巡逻
    Sleep,                      //睡觉
    Loiter,                     //踱步
    StandWait,                  //原地休息
}
