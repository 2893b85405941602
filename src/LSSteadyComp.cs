using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Steady state (霸体): the entity is not knocked about by hits. It is steady while any source
    /// holds: a forced flag, the whole-skill or state count raised by OnToBeSteady, a timed
    /// window (OnActionCauseSteady, frames) or an acting's steady window (AnimationCauseSteady,
    /// milliseconds). Type and level say which hits can still break it.
    /// </summary>
    [Snapshot]
    public class LSSteadyComp : LSLogicComponent
    {
        private bool m_bForceSteady;
        private int m_nSteadyCount;
        private int m_nSteadyTimeLeft;

        private bool m_bAniSteady;
        private int m_nAniDelayLeft;
        private int m_nAniTimeLeft;

        private lSSteadyType m_eSteadyType;
        private lSSteadyLevel m_eSteadyLevel;
        private float m_fOutline;

        public lSSteadyType LsSteadyType { get { return m_eSteadyType; } }
        public lSSteadyLevel LsSteadyLevel { get { return m_eSteadyLevel; } }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            Clear();
        }

        public override void InitOnGetFromPool(object param)
        {
            Clear();
        }

        public override void ResetOnRecycleByPool()
        {
            Clear();
        }

        private void Clear()
        {
            m_bForceSteady = false;
            m_nSteadyCount = 0;
            m_nSteadyTimeLeft = 0;
            m_bAniSteady = false;
            m_nAniDelayLeft = 0;
            m_nAniTimeLeft = 0;
            m_eSteadyType = 0;
            m_eSteadyLevel = 0;
            m_fOutline = 0;
        }

        /// <summary>Number of steady sources holding now; above 0 means steady.</summary>
        public int GetSteady()
        {
            int steady = m_nSteadyCount;
            if (m_bForceSteady) steady++;
            if (m_nSteadyTimeLeft > 0) steady++;
            if (m_bAniSteady && m_nAniDelayLeft <= 0) steady++;
            return steady;
        }

        public void ForceSetSteady(bool isForceSteady)
        {
            m_bForceSteady = isForceSteady;
            if (!isForceSteady && GetSteady() == 0) OnSteadyEnd();
        }

        /// <summary>Whole-skill or state steady: each true must be matched by a false.</summary>
        public void OnToBeSteady(bool bSteady, LColor color = default(LColor))
        {
            if (bSteady)
            {
                m_nSteadyCount++;
                SetColor(color);
            }
            else if (m_nSteadyCount > 0)
            {
                m_nSteadyCount--;
                if (GetSteady() == 0) OnSteadyEnd();
            }
        }

        public void SetSteadyTypeAndLevel(lSSteadyType type, lSSteadyLevel level)
        {
            m_eSteadyType = type;
            m_eSteadyLevel = level;
        }

        public void SetOutline(float fOutline)
        {
            m_fOutline = fOutline;
        }

        /// <summary>Outline tint of the steady body; only the entity that drives visuals shows it.</summary>
        public void SetColor(LColor color)
        {
            if (Parent == null || !Parent.bVisual || Parent.Visual == null)
                return;
            Parent.Visual.SetRendererMaterialOutline(m_fOutline);
            Parent.Visual.SetRendererMaterialLineAdjustColor(color);
        }

        /// <summary>Steady for the given number of frames from now (a longer running window is kept).</summary>
        public void OnActionCauseSteady(int frames)
        {
            if (frames > m_nSteadyTimeLeft)
                m_nSteadyTimeLeft = frames;
        }

        /// <summary>
        /// Steady window of an acting: starts after delay, lasts duration (both ms; duration 0
        /// lasts until the acting ends and CheckEndActionSteady runs).
        /// </summary>
        public void AnimationCauseSteady(int delay, int duration, LColor color, string actingName, lSSteadyType type, lSSteadyLevel level)
        {
            m_bAniSteady = true;
            m_nAniDelayLeft = MsToFrame(delay);
            m_nAniTimeLeft = duration > 0 ? MsToFrame(duration) : -1;
            SetSteadyTypeAndLevel(type, level);
            SetColor(color);
        }

        /// <summary>Ends the steady window an acting started (the acting ended or another began).</summary>
        public void CheckEndActionSteady()
        {
            if (!m_bAniSteady)
                return;
            m_bAniSteady = false;
            m_nAniDelayLeft = 0;
            m_nAniTimeLeft = 0;
            if (GetSteady() == 0) OnSteadyEnd();
        }

        private void OnSteadyEnd()
        {
            m_eSteadyType = 0;
            m_eSteadyLevel = 0;
            if (Parent != null && Parent.bVisual && Parent.Visual != null)
                Parent.Visual.SetRendererMaterialOutline(0);
        }

        public override void Update()
        {
            base.Update();
            if (m_nSteadyTimeLeft > 0)
            {
                m_nSteadyTimeLeft--;
                if (GetSteady() == 0) OnSteadyEnd();
            }
            if (m_bAniSteady)
            {
                if (m_nAniDelayLeft > 0)
                {
                    m_nAniDelayLeft--;
                }
                else if (m_nAniTimeLeft > 0)
                {
                    m_nAniTimeLeft--;
                    if (m_nAniTimeLeft == 0)
                        CheckEndActionSteady();
                }
            }
        }

        private static int MsToFrame(int ms)
        {
            return ms * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE;
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSSteadyComp src = other as LSSteadyComp;
            if (src != null)
            {
                m_bForceSteady = src.m_bForceSteady;
                m_nSteadyCount = src.m_nSteadyCount;
                m_nSteadyTimeLeft = src.m_nSteadyTimeLeft;
                m_bAniSteady = src.m_bAniSteady;
                m_nAniDelayLeft = src.m_nAniDelayLeft;
                m_nAniTimeLeft = src.m_nAniTimeLeft;
                m_eSteadyType = src.m_eSteadyType;
                m_eSteadyLevel = src.m_eSteadyLevel;
                m_fOutline = src.m_fOutline;
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSSteadyComp src = other as LSSteadyComp;
            if (src != null)
            {
                if (GetSteady() != src.GetSteady())
                    OverwriteManager.PushErrorOverwrite(path + "-GetSteady", GetSteady().ToString(), src.GetSteady().ToString());
                if (m_eSteadyType != src.m_eSteadyType)
                    OverwriteManager.PushErrorOverwrite(path + "-m_eSteadyType", m_eSteadyType.ToString(), src.m_eSteadyType.ToString());
            }
            base.VerifyOverwrite(path, other);
        }
    }
}
