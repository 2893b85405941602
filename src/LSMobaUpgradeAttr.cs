/*
 * Tracks a unit's experience and level for a 3v3 moba mode, using one row per level from a static
 * upgrade table. On init it locks every skill that any row unlocks. ModifyExp then adds
 * experience, and RefreshUpgradeAttr climbs levels while the total covers the next row's
 * threshold, applying buffs, queuing ability choices, unlocking skills and raising delegate
 * events. Queued choices are resolved one at a time through a command handler that is registered
 * per seat while the unit is attached to the world. Overwrite copies level, experience, pending
 * choices and the cached next row from another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeepCopy;
using GameData;
using Tableload;

namespace BattleLogic
{
    [Snapshot]
    public class LSMobaUpgradeAttr : LSLogicComponent
    {
        /// <summary>
        /// Running total of experience; it is not reduced on level-up, so each row's m_nexp is
        /// compared with this cumulative value.
        /// </summary>
        private int exp = 0;
        private int level = 0;
        private string post = "";
        /// <summary>
        /// Pending ability choices, oldest first; only the first entry can be picked.
        /// </summary>
        private List<LSAbilityList> lstAbilities = new List<LSAbilityList>();

        /// <summary>
        /// Number of buffs offered in each ability choice, passed to BuffDirector.PickBuffs.
        /// </summary>
        private readonly int abilityPickCount = 3;

        public int Level
        {
            get { return level; }
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            InitUpgradeAttr();
        }

        public override void InitOnGetFromPool(object obj)
        {
            InitUpgradeAttr();
        }

        /// <summary>
        /// Returns the instance to level zero before pooling; nextUpgrade is looked up again by
        /// InitUpgradeAttr when the instance is taken from the pool.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            exp = 0;
            level = 0;
            post = "";
            lstAbilities = new List<LSAbilityList>();
            nextUpgrade = null;
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            // Commands are routed by seat, so a unit with a negative seat index cannot be attached
            // or detached.
            if (Parent.SeatIndex < 0)
            {
                throw new Exception("seat index invalid");
            }

            Parent.EntityWorld.CommandManager.RegistCommandHandler(Parent.SeatIndex, OnCommand);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            if (Parent.SeatIndex < 0)
            {
                throw new Exception("seat index invalid");
            }

            Parent.EntityWorld.CommandManager.UnregisterCommandHandler(Parent.SeatIndex, OnCommand);
        }

        private void OnCommand(Command cmd)
        {
            // Only commands of type 20 are handled, and a pick is applied only when its key
            // matches the oldest queued choice, so a pick for any other choice is ignored.
            if (cmd.type == 20)
            {
                if (lstAbilities.Count > 0)
                {
                    LSAbilityList current = lstAbilities.First();
                    if (current.key == cmd.abilityKey)
                    {
                        AddBuff(cmd.abilityID);
                        lstAbilities.Remove(current);
                        // Raises the selection event again so the next queued choice is shown, or
                        // null when none remain.
                        OnBuddyUpgradeToGetAbility();
                    }
                }
            }
        }

        //刷新升级信息
        private void InitUpgradeAttr()
        {
            // Locks every skill named by any row up front; RefreshUpgradeAttr unlocks each one
            // when its row's level is reached.
            foreach (var item in tablemgr.Instance.g_oTblMoba3v3BuddyUpgrade.m_hTblMoba3v3BuddyUpgrade)
            {
                if (item.Value.m_nunlockskill > 0)
                {
                    var skill = Parent.LsSkill.GetSkillBySort(item.Value.m_nunlockskill, false);
                    if (skill != null)
                        skill.IsLocked = true;
                }
            }

            // Row for the next level; a null result stops levelling in RefreshUpgradeAttr.
            nextUpgrade = tablemgr.Instance.g_oTblMoba3v3BuddyUpgrade.Get(level + 1);
            RefreshUpgradeAttr();
        }


        private StrucCTblMoba3v3BuddyUpgrade nextUpgrade;

        public void ModifyExp(int exp)
        {
            this.exp += exp;
            RefreshUpgradeAttr();
        }

        private void RefreshUpgradeAttr()
        {
            // Several levels can be gained in one call: with thresholds of 100 for level 1 and 250
            // for level 2, raising exp from 0 to 300 runs the loop twice and stops when the level
            // 3 row is null or needs more than 300.
            while (nextUpgrade != null && exp >= nextUpgrade.m_nexp)
            {
                level = nextUpgrade.m_nlevel;
                post = nextUpgrade.m_strpost;

                //add buffs
                if (!string.IsNullOrEmpty(nextUpgrade.m_strbuffs) && nextUpgrade.m_strbuffs != "0")
                {
                    string[] strBuffs = nextUpgrade.m_strbuffs.Split(';');
                    for (int i = 0; i < strBuffs.Length; i++)
                    {
                        AddBuff(int.Parse(strBuffs[i]));
                    }
                }

                //get abilities and wait to pick
                if (!string.IsNullOrEmpty(nextUpgrade.m_strabilities) && nextUpgrade.m_strabilities != "0")
                {
                    // The choice is queued under this row's level, and that level is the key a
                    // later pick command must match.
                    BuffDirector buffDirector = new BuffDirector(nextUpgrade.m_strabilities, game);
                    lstAbilities.Add(new LSAbilityList(nextUpgrade.m_nlevel, buffDirector.PickBuffs(abilityPickCount)));
                    OnBuddyUpgradeToGetAbility();
                }

                //解锁技能
                if (nextUpgrade.m_nunlockskill > 0)
                {
                    var skill = Parent.LsSkill.GetSkillBySort(nextUpgrade.m_nunlockskill, false);
                    if (skill != null)
                        skill.IsLocked = false;
                }

                // Fetched after the row has been applied, so level + 1 now refers to the level
                // after the one just reached.
                nextUpgrade = tablemgr.Instance.g_oTblMoba3v3BuddyUpgrade.Get(level + 1);


                OnShowMobaUnlockSkillTips();

                //升级抛出事件
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate != null)
                {
                    if (mobaDelegate.OnMobaBuddyUpgradeEvent != null)
                    {
                        mobaDelegate.OnMobaBuddyUpgradeEvent(Parent);
                    }
                }
            }

            //显示hud
            UpdateHud();
        }


        //触发获取buff选择界面显示
        private void OnBuddyUpgradeToGetAbility()
        {
            if (Parent.IsLocalPlayer)
            {
                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate != null)
                {
                    if (mobaDelegate.OnBuddyUpgradeToGetAbility != null)
                    {
                        // Passes the oldest pending choice, or null when the queue is empty.
                        mobaDelegate.OnBuddyUpgradeToGetAbility(lstAbilities.Count > 0 ? lstAbilities.First() : null);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the buff for system use, starting at the current frame, with the unit's BuddyID as
        /// the trigger and zero damage and overlay values; nothing happens when the unit has no
        /// BuffSystem.
        /// </summary>
        public void AddBuff(int buffid)
        {
            SBuffAddContext context = SBuffAddContext.New();
            context.nBuffID = buffid;
            context.nStartFrame = Parent.EntityWorld.GetFrameIndex();
            context.eTypeUse = eUseType.eUse_System;
            context.addPath = new List<eSrcPath>();
            context.addPath.Add(eSrcPath.eSrcPath_None);
            context.triggerNetID = Parent.BuddyID;
            context.nBufferDamage = 0;
            context.nOrgAllDamage = 0;
            context.defaultOverlayCount = 0;
            if (Parent.BuffSystem != null)
                Parent.BuffSystem.AddBuff(context);
        }

        public void UpdateHud()
        {
            if (Parent.HudComp != null)
            {
                // At the last level there is no next row, so the current exp is passed as the
                // target as well.
                Parent.HudComp.ShowMoba3v3Post(exp, level, nextUpgrade == null ? exp : nextUpgrade.m_nexp);
            }
        }

        //显示下一个解锁技能的提示
        public void OnShowMobaUnlockSkillTips()
        {
            if (Parent.IsLocalPlayer)
            {
                // Scans forward from the next row for the first one that unlocks a skill, then
                // passes its post text, or an empty string if no later row unlocks a skill.
                StrucCTblMoba3v3BuddyUpgrade tempNextUpgrade = nextUpgrade;
                while (tempNextUpgrade != null && tempNextUpgrade.m_nunlockskill <= 0)
                {
                    tempNextUpgrade = tablemgr.Instance.g_oTblMoba3v3BuddyUpgrade.Get(tempNextUpgrade.m_nlevel + 1);
                }

                var mobaDelegate = game.GameDelegate as LSDelegate_Moba;
                if (mobaDelegate.OnShowMobaUnlockSkillTips != null)
                {
                    mobaDelegate.OnShowMobaUnlockSkillTips(tempNextUpgrade != null ? tempNextUpgrade.m_strpost : "");
                }
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSMobaUpgradeAttr)
            {
                var lsMobaUpgrade = other as LSMobaUpgradeAttr;
                exp = lsMobaUpgrade.exp;
                level = lsMobaUpgrade.level;
                post = lsMobaUpgrade.post;
                // A null source list is copied as null; otherwise the local list is kept, created
                // first if needed, and overwritten in place.
                if(lsMobaUpgrade.lstAbilities == null)
                {
                    lstAbilities = null;
                }
                else
                {
                    if(lstAbilities == null)
                        lstAbilities = new List<LSAbilityList>();
                    lstAbilities.Overwrite(lsMobaUpgrade.lstAbilities);
                }
                // The cached row is taken from the source instead of being looked up again, so
                // levelling continues from the same next row.
                nextUpgrade = lsMobaUpgrade.nextUpgrade;

            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
