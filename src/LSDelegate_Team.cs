/*
 * Declares optional callbacks that team-copy states and scene logic raise through the game
 * delegate. Each starts null, and every call to them in this code checks for null first.
 */
using System;
using libLockstep;
using GameData;

namespace BattleLogic
{
    public class LSDelegate_Team : LSGameDelegate
    {
        /// <summary>
        /// LSTeamScene_Normal invokes this with true when it begins.
        /// </summary>
        public Action<Boolean> OnEnableRobotAI = null;

        /// <summary>
        /// 退出小黄鸭副本
        /// </summary>
        public Action OnExitSecretAreaCopy = null;
        /// <summary>
        /// 退出赛博
        /// </summary>
        public Action OnExitPurportedBattleCopy = null;
        /// <summary>
        /// 显示瞬移倒计时界面
        /// </summary>
        public Action<Boolean> OnShowOnProtalSwitchCountdownUI = null;

        /// <summary>
        /// 隐藏突战战斗UI
        /// </summary>
        public Action OnHideTeamFightUI = null;
    }
}
