using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// 标识入口动画类型
    /// </summary>
    public enum LSEntityEntranceStateType
    {
        //说明：加强版FSM状态类型
        Main                    = 0,    //主动作状态：进入游戏后主动播放的动画，例如站立、走路

        /// <summary>
        /// None is 1, not 0, so a default or zeroed field reads as Main rather than None.
        /// </summary>
        None                    = 1,
        /// <summary>
        /// Values are explicit and contiguous through 26, so a new state takes 27 and never reuses
        /// a number.
        /// </summary>
        MonsWaitEnter           = 2,    //怪物等待进场
        MonsEnterFinish         = 3,    //怪物进场完毕
        HeroWaitEnter           = 4,    //英雄等待进场      
        HeroEnterFinish         = 5,    //英雄进场完毕
        HeroWaitLeave           = 6,    //英雄等待离场
        HeroLeaveFinish         = 7,    //英雄离场完毕
        MoveTo                  = 8,    //走到X点
        JumpTo                  = 9,    //跳到X点
        UseSkill                = 10,   //出一次技能
        Airland                 = 11,   //空降
        Provoke                 = 12,   //挑衅
        Sleep                   = 13,   //睡眠
        KillSelf                = 14,   //自杀
        DirectDead              = 15,   //直接死
        GroundDead              = 16,   //地面翻滚
        MonsWaitLeave           = 17,   //怪物等待离场

        HeroPushMap             = 18,   //英雄推图上场                
        CommanderWaitActive     = 19,   //将领出场
        CommanderActiveFinish   = 20,   //将领等待被激活完成

        AnimalWaitActive        = 21,   //召唤兽出场
        AnimalActiveFinish      = 22,   //召唤兽等待激活完毕

        Slink                   = 23,   //潜行
        TiaoChuan               = 24,    //跳船上场
        Vehicle                 = 25,   //乘骑入场
        JumpDown                = 26,   //跳下
        Ready                   = 27,   //英雄出场后就绪
        WaitActiveMonLeave      = 28,   //被激活的怪物离场

        /// <summary>
        /// The commander's active state is the one it waits in.
        /// </summary>
        CommanderActive         = CommanderWaitActive,
    }
}
