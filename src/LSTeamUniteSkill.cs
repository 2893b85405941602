/*
 * Starts a paired unite skill for two entities and tracks when both have finished. DoUniteSkill
 * picks which entity casts the main skill and which casts the sub skill from their model scale
 * levels, then requests both skills. Skill IDs come from common data selected by the first
 * entity's base five-element. Each caster reports through MainPlayerFinish or SubPlayerFinish, and
 * the stored references are cleared once both have reported. VerifyOverwrite and Overwrite compare
 * and copy every field, passing entity references through SnapshotHelper.
 */
using System;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    public class LSTeamUniteSkill : LSBase_Entity
    {
        /// <summary>
        /// m_MainPlayer and m_SubPlayer hold the pair only while DoUniteSkill runs and are nulled
        /// at its end. m_UseMainSkillPlayer and m_UseSubSkillPlayer keep the actual casters until
        /// Reset.
        /// </summary>
        public LSEntity m_MainPlayer = null;
        public LSEntity m_SubPlayer = null;

        private bool mainPlayerFinish = false;
        private bool subPlayerFinish = false;
        /// <summary>
        /// Only nulled, copied or compared within this class.
        /// </summary>
        private LSCounter lsUniteInvateCounter = null;
        public LSEntity m_UseMainSkillPlayer = null;
        public LSEntity m_UseSubSkillPlayer = null;

        /// <summary>
        /// Camp and both cooldown fields are only copied and verified in this class.
        /// </summary>
        public int Camp = 0;
        public int UniteCoolDonwTime = 0;
        public int CurUniteCoolDonwTime = 0;

        /// <summary>
        /// Read from the DataLayer singleton on every access and not part of the snapshot
        /// comparison.
        /// </summary>
        public CommonData commonData => DataLayer.Instance.commonData;
        /// <summary>
        /// Entity references are compared through SnapshotHelper. The counter is checked for null
        /// and then for runtime type before its own VerifyOverwrite, and the flags and integers are
        /// compared by value.
        /// </summary>
        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            if (other is LSTeamUniteSkill)
            {
                var   o = other as LSTeamUniteSkill;
                SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-m_MainPlayer", m_MainPlayer, o.m_MainPlayer);
                SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-m_SubPlayer", m_SubPlayer, o.m_SubPlayer);
                if (lsUniteInvateCounter == null)
                {
                    if (o.lsUniteInvateCounter != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-lsUniteInvateCounter", "null", "not null");
                }
                else
                {
                    if (lsUniteInvateCounter.GetType() != o.lsUniteInvateCounter.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-lsUniteInvateCounter", $"type:{lsUniteInvateCounter.GetType()}", $"type:{o.lsUniteInvateCounter.GetType()}");
                    }
                    else
                    {
                         lsUniteInvateCounter.VerifyOverwrite($"{path}-lsUniteInvateCounter", o.lsUniteInvateCounter);
                    }
                }
                SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-m_UseMainSkillPlayer", m_UseMainSkillPlayer, o.m_UseMainSkillPlayer);
                SnapshotHelper.VerifyOverwrite_LSEntity($"{path}-m_UseSubSkillPlayer", m_UseSubSkillPlayer, o.m_UseSubSkillPlayer);
                if (mainPlayerFinish != o.mainPlayerFinish) OverwriteManager.PushErrorOverwrite($"{path}-mainPlayerFinish", mainPlayerFinish.ToString(), o.mainPlayerFinish.ToString());
                if (subPlayerFinish != o.subPlayerFinish) OverwriteManager.PushErrorOverwrite($"{path}-subPlayerFinish", subPlayerFinish.ToString(), o.subPlayerFinish.ToString());
                if (Camp != o.Camp) OverwriteManager.PushErrorOverwrite($"{path}-Camp", Camp.ToString(), o.Camp.ToString());
                if (UniteCoolDonwTime != o.UniteCoolDonwTime) OverwriteManager.PushErrorOverwrite($"{path}-UniteCoolDonwTime", UniteCoolDonwTime.ToString(), o.UniteCoolDonwTime.ToString());
                if (CurUniteCoolDonwTime != o.CurUniteCoolDonwTime) OverwriteManager.PushErrorOverwrite($"{path}-CurUniteCoolDonwTime", CurUniteCoolDonwTime.ToString(), o.CurUniteCoolDonwTime.ToString());
            }
            base.VerifyOverwrite(path, other);
        }
        public LSTeamUniteSkill()
        {
        }
        public LSTeamUniteSkill(LSEntityWorld entityWorld)
            : base(entityWorld)
        {

        }

        /// <summary>
        /// Does not touch the finish flags, so after a completed pair both stay true until
        /// DoUniteSkill clears them.
        /// </summary>
        public void Reset()
        {
            m_MainPlayer = null;
            m_SubPlayer = null;
            m_UseMainSkillPlayer = null;
            m_UseSubSkillPlayer = null;
            lsUniteInvateCounter = null;
        }

        /// <summary>
        /// If the sub caster reported first, this call sees both flags true and resets. If it
        /// reported alone, only the flag is set.
        /// </summary>
        public void MainPlayerFinish()
        {
            mainPlayerFinish = true;
            if(mainPlayerFinish && subPlayerFinish)
                Reset();
        }

        /// <summary>
        /// Mirror of MainPlayerFinish: whichever of the two reports second triggers Reset.
        /// </summary>
        public void SubPlayerFinish()
        {
            subPlayerFinish = true;
            if (mainPlayerFinish && subPlayerFinish)
                Reset();
        }

        /// <summary>
        /// Clears both finish flags, then looks up the unite skill data by the first entity's base
        /// five-element before deciding who casts what.
        /// </summary>
        public void DoUniteSkill(LSEntity mainPlayer, LSEntity subPlayer)
        {
            m_MainPlayer = mainPlayer;
            m_SubPlayer = subPlayer;
            subPlayerFinish = false;
            mainPlayerFinish = false;
            UniteSkillData uniteSkillData = commonData.GetUniteSkillData((FiveElements)m_MainPlayer.Attribute.baseFiveElement);

            // No swap unless the first entity's nModelScaleLevel is strictly lower. For example,
            // levels 2 and 3 swap, so the second entity casts MainSkillId. Levels 3 and 3 do not
            // swap. In both branches the sub-skill caster copies the main-skill caster's facing.
            if (!(m_MainPlayer.Attribute.nModelScaleLevel < m_SubPlayer.Attribute.nModelScaleLevel))
            {
                m_SubPlayer.Transform.FaceRight = m_MainPlayer.Transform.FaceRight;
                m_UseMainSkillPlayer = m_MainPlayer;
                m_UseSubSkillPlayer = m_SubPlayer;
                m_MainPlayer.LsSkill.RequestUseSkill(uniteSkillData.MainSkillId, true, true, false, false);
                m_SubPlayer.LsSkill.RequestUseSkill(uniteSkillData.SubSkillId, true, true,false,false);
            }
            else
            {
                m_MainPlayer.Transform.FaceRight = m_SubPlayer.Transform.FaceRight;
                (m_UseSubSkillPlayer, m_UseMainSkillPlayer) = (m_MainPlayer, m_SubPlayer);

                m_MainPlayer.LsSkill.RequestUseSkill(uniteSkillData.SubSkillId, true, true, false, false);
                m_SubPlayer.LsSkill.RequestUseSkill(uniteSkillData.MainSkillId, true, true, false, false);
                // In the swapped branch, cooldown is started on the first entity's MainSkillId
                // skill even though it cast SubSkillId. The null-conditional skips it when that
                // entity has no such skill.
                LSBaseSkill cooldownTarget = m_MainPlayer.LsSkill.GetSkill(uniteSkillData.MainSkillId);
                cooldownTarget?.StartCoolDown();
            }

            // These are null once DoUniteSkill returns, so CheckCommonUniteSkill needs
            // m_MainPlayer and m_SubPlayer assigned before it is called.
            m_MainPlayer = null;
            m_SubPlayer = null;
            lsUniteInvateCounter = null;
        }

        /// <summary>
        /// True only when both entities' ListElementSupport contain the first entity's
        /// curFiveElements; &amp;= evaluates both checks.
        /// </summary>
        public bool CheckCommonUniteSkill()
        {
            bool result = true;
            result &= m_MainPlayer.Attribute.ListElementSupport.Contains(m_MainPlayer.Attribute.curFiveElements);
            result &= m_SubPlayer.Attribute.ListElementSupport.Contains(m_MainPlayer.Attribute.curFiveElements);
            return result;
        }

        public void UpdateLockstep()
        {

        }


        /// <summary>
        /// Skipped entirely when LSBase.HasOverwrite(this) is true. Otherwise the counter is reused
        /// or created before being copied, and entity references go through SnapshotHelper.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSTeamUniteSkill)
            {
                var o = other as LSTeamUniteSkill;
                m_MainPlayer = SnapshotHelper.Overwrite_LSEntity(m_MainPlayer, o.m_MainPlayer);
                m_SubPlayer = SnapshotHelper.Overwrite_LSEntity(m_SubPlayer, o.m_SubPlayer);
                if (o.lsUniteInvateCounter == null)
                {
                    lsUniteInvateCounter = null;
                }
                else
                {
                    if (lsUniteInvateCounter == null) lsUniteInvateCounter = new LSCounter();
                    lsUniteInvateCounter.Overwrite(o.lsUniteInvateCounter);
                }
                m_UseMainSkillPlayer = SnapshotHelper.Overwrite_LSEntity(m_UseMainSkillPlayer, o.m_UseMainSkillPlayer);
                m_UseSubSkillPlayer = SnapshotHelper.Overwrite_LSEntity(m_UseSubSkillPlayer, o.m_UseSubSkillPlayer);
                mainPlayerFinish = o.mainPlayerFinish;
                subPlayerFinish = o.subPlayerFinish;
                Camp = o.Camp;
                UniteCoolDonwTime = o.UniteCoolDonwTime;
                CurUniteCoolDonwTime = o.CurUniteCoolDonwTime;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
