/*
 * Keeps a team's list of skill-unlock units. Each UnlockSkillUnit compares a kill count with its
 * threshold and fires its callbacks as the count changes and when the threshold is reached.
 * Clearing the team list first detaches every unit's callbacks.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// 队伍解锁技能信息
    /// </summary>
    public class TeamUnlockSkillInfo
    {
        private List<UnlockSkillUnit> lstUnlockSkills = new List<UnlockSkillUnit>();


        public void AddUnlocSkillUnit(UnlockSkillUnit u)
        {
            lstUnlockSkills.Add(u);
        }

        /// <summary>
        /// Returns the live list, so changes made by a caller affect this team's units.
        /// </summary>
        public List<UnlockSkillUnit> GetCurSkillUnits()
        {
            return lstUnlockSkills;
        }

        public void Clear()
        {
            // Each unit's callbacks are cleared before the list is emptied, so removed units fire
            // nothing later.
            for (int i=0;i < lstUnlockSkills.Count;i++)
            {
                lstUnlockSkills[i].OnDestory();
            }

            lstUnlockSkills.Clear();
        }
    }

    public class UnlockSkillUnit : LSBase
    {
        public delegate void Delegate_OnUnlockSkill();
        public delegate void Delegate_OnAccCounts();

        private int sort;
        private bool locked;
        private int acc_kill_count;
        private int curr_kill_count;

        public Delegate_OnUnlockSkill OnUnlockSkill;
        public Delegate_OnAccCounts OnAccCounts;

        public UnlockSkillUnit(LSGame game,int sort,int acc_kill_count):base(game)
        {
            this.sort = sort;
            this.acc_kill_count = acc_kill_count;
            this.locked = true;
            this.curr_kill_count = 0;
        }

        public int GetLockSkillSort()
        {
            return sort;
        }

        public int GetCurrValue()
        {
            return curr_kill_count;
        }

        public int GetMaxValue()
        {
            return this.acc_kill_count;
        }

        public bool IsLocked ()
        {
            return locked;
        }

        /// <summary>
        /// Both callbacks are set to null after OnUnlockSkill runs, so it fires only once.
        /// </summary>
        private void UnLock()
        {
            locked = false;
            if (this.OnUnlockSkill != null)
            {
                this.OnUnlockSkill();
            }
            this.OnUnlockSkill = null;
            this.OnAccCounts = null;
        }

        public void OnBtnClick()
        {
            // The tip shows the kills still needed. For example, a threshold of 5 with 3 kills
            // shows 2.
            this.Broadcast<string, object>((DgMsgID)CLIENT_GAME_MSG.SHOW_COMM_TIPS, "UGUI_Prompt_TipsCtrl", string.Format(GameData.PromptData.GetPrompt("MobaUnlockSkillErrorTips"),this.acc_kill_count - curr_kill_count));
        }

        public void OnDestory()
        {
            OnUnlockSkill = null;
            OnAccCounts = null;
        }

        public void AccCounts(int count)
        {
            // The count replaces the stored total rather than adding to it. OnAccCounts runs
            // before the unlock check, so it sees the new count before OnUnlockSkill fires.
            this.curr_kill_count = count;

            if (this.OnAccCounts != null)
            {
                this.OnAccCounts();
            }

            // Unlocks once the total reaches or passes the threshold; after unlocking, a later
            // call runs UnLock again with the callbacks already cleared.
            if (count >= acc_kill_count)
            {
                UnLock();
            }
        }
    }
}
