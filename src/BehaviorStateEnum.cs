public enum BehaviorStateEnum
{
    /// <summary>
    /// The trailing numbers match the default enum values, so a new member must go at the end or
    /// the comments and any stored values shift.
    /// </summary>
    BeAttackThrow,              //在受击状态下被击飞 0
    BeAttackNormal,             //在受击状态下被击打 1
    BeAttackBounce,             //在受击状态下被弹起 2
    Lay,                        //被击倒 3
    BornActing,             //出生站立 4
    Dead,                       //死亡 5
    StandUp,                    //起身 6
    AttackFree,                 //无技能释放 7
    Sleep,                      // 睡觉 8
    Dizzy,                      // 高昏迷 9
};
