/*
 * Holds the MOBA-mode callbacks that battle logic raises toward the presentation side, on top of
 * those LSGameDelegate already carries: kill and score notifications, panel and tip requests, and
 * upgrade events. Each member is a public delegate field, so a listener assigns or adds a handler,
 * and the code that raises it must null-check first, as LSMobaScene_Normal does.
 */
using System;

namespace BattleLogic
{
    public class LSDelegate_Moba : LSGameDelegate
    {
        // 是否在开局AI启动 
        public Action<bool> OnEnablePlayerAI;
        #region BATTLE_DELEGATE_EVENT
       
        /// <summary>
        /// The dead and killing entities are passed along with integer kill type, voice and
        /// team-camp values, which reach the handler unchanged.
        /// </summary>
        public delegate void Delegate_OnBuddyBeKilledMsg(LSEntity dead, LSEntity killer, int killtype, int killvoice, int myTeamCamp);
        public Delegate_OnBuddyBeKilledMsg OnBuddyBeKilledMsg;

        public delegate void Delegate_OnRefreshMyKillRecord(int buddyKills, int buddyDeads, int towerKills);
        public Delegate_OnRefreshMyKillRecord OnRefreshMyKillRecord;

        public delegate void Delegate_OnRefreshScoreBoard(int camp, int buddyAllkills);
        public Delegate_OnRefreshScoreBoard OnRefreshScoreBoard;

        public delegate void Delegate_OnNtfBuddyKillsInfo(LSEntity killer, int buddyAllkills, LSEntity dead);
        public Delegate_OnNtfBuddyKillsInfo OnNtfBuddyKillsInfo;

        public delegate void Delegate_OnNtfTeamKillsInfo(int camp, int towerAllKills, int buddyAllKills);
        public Delegate_OnNtfTeamKillsInfo OnNtfTeamKillsInfo;

        public delegate void Delegate_OnNtfBuddyBeKilled(LSEntity dead, LSEntity killer);
        public Delegate_OnNtfBuddyBeKilled OnNtfBuddyBeKilled;

        public delegate void Delegate_OnNtfMonsterBeKilled(LSEntity dead, LSEntity killer);
        public Delegate_OnNtfMonsterBeKilled OnMonsterBeKilled;
               
        /// <summary>
        /// LSMobaScene_Normal invokes this with no arguments when the main play phase begins.
        /// </summary>
        public Action OnShowMobaFightPanel;
        //0:每人自动复活 1：投票复活
        public Action<int> OnShowMobaPlayerRevivePanel;
        public Action OnReqGetDynamicScore;
        #endregion
        
        public Action<string, string, float> OnShowMobaGameEventTips;
        public Action<string> OnShowMobaUnlockSkillTips;
        public Action<LSEntity> OnMobaBuddyUpgradeEvent;
        public Action<LSAbilityList> OnBuddyUpgradeToGetAbility;
    }
}
