/*
 * Lost-control performance that plays the Lost acting's animation segments one after another. Init
 * builds two parallel lists, segment symbol names and animation ids, from the frames that have
 * animation data. Entry plays the first segment, and each matching animation end advances to the
 * next. After the last segment the state stays where it is, with no transition of its own.
 */
using System;
using System.Collections.Generic;
using GameData;

using libLockstep;
using static GameData.XplActTemplate;

namespace BattleLogic
{
    /// <summary>
    /// 失神表演
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSHeroEntityState_FailedAct : LSEntityState
    {
        private GameData.XplActTemplate.StructActTemplate m_acting;
        protected List<string> m_eleActList;
        /// <summary>
        /// Parallel to m_eleActList: index i holds the animation id whose end finishes segment i.
        /// </summary>
        protected List<string> m_eleAniList;

        protected int m_iActStep;                               //当前播放动作阶段
        /// <summary>
        /// Segment count, set on entry; m_iActStep equal to it means all segments have played.
        /// </summary>
        protected int m_iMaxActStep;

        public LSHeroEntityState_FailedAct()
        { }

        public LSHeroEntityState_FailedAct(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        { }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            m_acting = Parent.BehaviorData.GetActiveActing("Lost");

            m_eleActList = new List<string>();
            m_eleAniList = new List<string>();
            if (m_acting != null)
            {
                foreach (var item in m_acting.m_oFrameDatas)
                {
                    if (item.m_oAnimationData != null)
                    {
                        m_eleActList.Add(item.m_oAnimationData.m_strSymbolName);
                        m_eleAniList.Add(item.m_oAnimationData.m_strAnimationId);
                    }
                }
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // With no Lost acting or no animated frames the entity goes to PoseIdle.
            if (m_acting == null || m_eleActList.Count == 0 || m_eleAniList.Count == 0)
            {
                GotoBrotherState(EntityStateType.PoseIdle);
                return;
            }
            m_iMaxActStep = m_eleActList.Count;
            m_iActStep = 0;
            Parent.Behavior.PlayActiveActingAnim(m_eleActList[m_iActStep], m_acting);
        }

        public override void OnAnimateEnd(string strName)
        {
            // Ends after the last segment are ignored, which also keeps the list index in range.
            if (m_iActStep >= m_iMaxActStep)
                return;

            // Only the current segment's animation id advances the step. For example, with three
            // segments, the ends of ids 0 and 1 play segments 1 and 2, and the end of id 2 leaves
            // the step at 3.
            if (strName.Equals(m_eleAniList[m_iActStep]))
            {
                ++m_iActStep;
                if (m_iActStep >= m_iMaxActStep)
                {
                    return;
                }
                else
                {
                    Parent.Behavior.PlayActiveActingAnim(m_eleActList[m_iActStep], m_acting);
                }
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroEntityState_FailedAct)
            {
                var o = other as LSHeroEntityState_FailedAct;
                m_acting = o.m_acting;
                // Lists are copied into existing instances, which are created only when missing; a
                // null source clears the field.
                if (o.m_eleActList == null)
                {
                    m_eleActList = null;
                }
                else
                {
                    if (m_eleActList == null) m_eleActList = new List<string>();
                    m_eleActList.Overwrite(o.m_eleActList);
                }

                if (o.m_eleAniList == null)
                {
                    m_eleAniList = null;
                }
                else
                {
                    if (m_eleAniList == null) m_eleAniList = new List<string>();
                    m_eleAniList.Overwrite(o.m_eleAniList);
                }
                m_iActStep = o.m_iActStep;
                m_iMaxActStep = o.m_iMaxActStep;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
