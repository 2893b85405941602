/*
 * Drives a hit-reaction action. beHitActingData holds the hit parameters, taken from the action
 * template when frames are initialised or supplied by a caller. OnDoFrame uses them to slow down
 * or speed up the entity once the knockback reaches its farthest frame. ParseEntityState maps a
 * configured type string to an entity state, and OverrideData and Overwrite carry the hit
 * parameters along with the base action state.
 */
using System;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>被击动作</summary>
    [Snapshot]
    public partial class BeHitEntityActing : BattleEntityActing
    {
        #region 属性

        /// <summary>
        /// Held by reference; OverrideData and Overwrite copy the reference, not the contents.
        /// </summary>
        public XplCommon.BeHitData beHitActingData;

        #endregion

        public BeHitEntityActing()
        {

        }

        public BeHitEntityActing(LSEntity entity, LSGame game)
            : base(entity, game)
        {
            this.game = game;
            this.Parent = entity;
        }

        public override void InitFrameData(XplActTemplate.StructActTemplate actingData)
        {
            // The base setup must run first so m_ActingData already holds the new template when
            // the hit parameters are read from it.
            base.InitFrameData(actingData);
            SetHitActingDataParam();
        }

        /// <summary>设置被击动作的静态数据</summary>
        public void SetHitActingDataParam(XplCommon.BeHitData beHitData = null)
        {
            // Without an argument the template's m_oHitData is used when present; if the template
            // has none, the previous value is kept.
            if (beHitData == null)
            {
                // 没有指定通用的被击动作参数
                if (m_ActingData.m_oHitData != null)
                    beHitActingData = m_ActingData.m_oHitData;
            }
            else
            {
                beHitActingData = beHitData;
            }
        }

        protected override void OnDoFrame(int frameIndex)
        {
            // Fires only on the single frame equal to m_nMaxActRangeFrameIndex, and never when
            // that index is 0 or below.
            if (m_ActingData.m_nMaxActRangeFrameIndex > 0 && m_ActingData.m_nMaxActRangeFrameIndex == frameIndex)
            {
                //击退到最远位置时减速
                if (beHitActingData.m_oBeHitMaxRangeSlow != null)
                {
                    // In both branches the running effect is stopped before a new one starts with
                    // the configured time and ratio; the flag chooses between the animation
                    // speed-up and the slow-down.
                    if (beHitActingData.m_oBeHitMaxRangeSlow.m_bIsMaxActingRangeSlowDownCanMove)//击退减速
                    {
                        Parent.Behavior.StopAnimAcc();
                        Parent.Behavior.BehitAccAnim(beHitActingData.m_oBeHitMaxRangeSlow.m_nMaxActingRangeSlowDownTime, beHitActingData.m_oBeHitMaxRangeSlow.m_nMaxActingRangeSlowDownRatio);
                    }
                    else
                    {
                        Parent.Behavior.StopSlowDown();
                        Parent.Behavior.SlowDown(beHitActingData.m_oBeHitMaxRangeSlow.m_nMaxActingRangeSlowDownTime, beHitActingData.m_oBeHitMaxRangeSlow.m_nMaxActingRangeSlowDownRatio);
                    }
                }
            }
        }

        public override LSEntityStateType ParseEntityState(string strType)
        {
            // Matching is exact and case-sensitive; null, an unknown string and "Back" all give
            // BeHit, so "back" reaches BeHit only through the fallback.
            if (strType != null)
            {
                if (strType.Equals("Throw"))
                {
                    return LSEntityStateType.BeThrow;
                }
                else if (strType.Equals("Back"))
                {
                    return LSEntityStateType.BeHit;
                }
                else if (strType.Equals("BackSpecial"))
                {
                    return LSEntityStateType.BeHitSpecial;
                }
                else if (strType.Equals("Lay"))
                {
                    return LSEntityStateType.BeHitKneel;
                }
                else if (strType.Equals("SmashDown"))
                {
                    return LSEntityStateType.BeSmashDown;
                }
                else if (strType.Equals("Attract"))
                {
                    return LSEntityStateType.BeAttract;
                }
                else if (strType.Equals("WallBounce"))
                {
                    return LSEntityStateType.WallBounce;
                }
                else if (strType.Equals("GroundBounce"))
                {
                    return LSEntityStateType.GroundBounce;
                }
                else if (strType.Equals("Dizzy"))
                {
                    return LSEntityStateType.BeDizzy;
                }
                else if (strType.Equals("Backlash"))
                {
                    return LSEntityStateType.Backlash;
                }
                else if (strType.Equals("ParrySuc"))
                {
                    return LSEntityStateType.ParrySuc;
                }
                else if (strType.Equals("Action"))
                {
                    return LSEntityStateType.Action;
                }
                else if (strType.Equals("beHitActing"))
                {
                    return LSEntityStateType.BeHitActing;
                }
            }
            return LSEntityStateType.BeHit;
        }

        public override void OverrideData(BattleEntityActing entityActing)
        {
            base.OverrideData(entityActing);
            if (entityActing is BeHitEntityActing)
            {
                beHitActingData = (entityActing as BeHitEntityActing).beHitActingData;
            }
        }

        public override void Overwrite(EntityActing other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            // Only a BeHitEntityActing source supplies hit parameters; for any other source the
            // current ones stay and just the base state is copied.
            if (other is BeHitEntityActing)
            {
                BeHitEntityActing data = other as BeHitEntityActing;
                this.beHitActingData = data.beHitActingData;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
