using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Invincibility (无敌) of an entity. It is god while any source holds: a forced flag, the
    /// whole-skill or buff count raised by OnToBeGod, a timed window (SetGodTime), or an acting's
    /// god window (AnimationCauseGod). Template times are milliseconds, SetGodTime takes frames.
    /// </summary>
    [Snapshot]
    public class LSGodComp : LSLogicComponent
    {
        /// <summary>Acting key of a god window that only time ends.</summary>
        private const string ONLY_END_WITH_TIME = "-1";

        private bool m_bForceGod;
        private int m_nGodCount;
        private int m_nGodTimeLeft;

        private bool m_bAniGod;
        private int m_nAniDelayLeft;
        private int m_nAniTimeLeft;
        private string m_strAniKey;

        private float m_fOutline;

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
            m_bForceGod = false;
            m_nGodCount = 0;
            m_nGodTimeLeft = 0;
            EndAniGod();
            m_fOutline = 0;
        }

        /// <summary>Number of god sources holding now; above 0 means god.</summary>
        public int GetGod()
        {
            int god = m_nGodCount;
            if (m_bForceGod) god++;
            if (m_nGodTimeLeft > 0) god++;
            if (m_bAniGod && m_nAniDelayLeft <= 0) god++;
            return god;
        }

        public bool IsGod()
        {
            return GetGod() > 0;
        }

        public void ForceSetGod(bool bGod)
        {
            m_bForceGod = bGod;
        }

        /// <summary>Whole-skill or buff god: each true must be matched by a false.</summary>
        public void OnToBeGod(bool bGod, LColor color)
        {
            if (bGod)
            {
                m_nGodCount++;
                ShowGodColor(color);
            }
            else if (m_nGodCount > 0)
            {
                m_nGodCount--;
                if (!IsGod()) ClearGodColor();
            }
        }

        /// <summary>God for the given number of frames from now (a longer running window is kept).</summary>
        public void SetGodTime(int frames)
        {
            if (frames > m_nGodTimeLeft)
                m_nGodTimeLeft = frames;
        }

        public void SetOutline(float fOutline)
        {
            m_fOutline = fOutline;
        }

        /// <summary>
        /// God window of an acting: starts after delay, lasts duration (both ms; duration 0 lasts
        /// until the acting ends). The key is the acting name, or "-1" when only time ends it.
        /// </summary>
        public void AnimationCauseGod(int delay, int duration, string key, LColor color)
        {
            m_bAniGod = true;
            m_nAniDelayLeft = MsToFrame(delay);
            m_nAniTimeLeft = duration > 0 ? MsToFrame(duration) : -1;
            m_strAniKey = key;
            ShowGodColor(color);
        }

        /// <summary>A new acting ends the god window the previous acting started.</summary>
        public void CheckEndActionGod()
        {
            if (m_bAniGod && m_strAniKey != ONLY_END_WITH_TIME)
                EndAniGod();
        }

        public void OnAnimationEnd(string actingName)
        {
            if (m_bAniGod && m_strAniKey == actingName)
                EndAniGod();
        }

        private void EndAniGod()
        {
            bool wasGod = IsGod();
            m_bAniGod = false;
            m_nAniDelayLeft = 0;
            m_nAniTimeLeft = 0;
            m_strAniKey = null;
            if (wasGod && !IsGod()) ClearGodColor();
        }

        public override void Update()
        {
            base.Update();
            if (m_nGodTimeLeft > 0)
            {
                m_nGodTimeLeft--;
                if (!IsGod()) ClearGodColor();
            }
            if (m_bAniGod)
            {
                if (m_nAniDelayLeft > 0)
                {
                    m_nAniDelayLeft--;
                }
                else if (m_nAniTimeLeft > 0)
                {
                    m_nAniTimeLeft--;
                    if (m_nAniTimeLeft == 0)
                        EndAniGod();
                }
            }
        }

        private static int MsToFrame(int ms)
        {
            return ms * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE;
        }

        /// <summary>Outline tint while god. Only the entity that drives visuals shows it.</summary>
        private void ShowGodColor(LColor color)
        {
            if (Parent == null || !Parent.bVisual || Parent.Visual == null)
                return;
            Parent.Visual.SetRendererMaterialOutline(m_fOutline);
            Parent.Visual.SetRendererMaterialLineAdjustColor(color);
        }

        private void ClearGodColor()
        {
            if (Parent == null || !Parent.bVisual || Parent.Visual == null)
                return;
            Parent.Visual.SetRendererMaterialOutline(0);
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSGodComp src = other as LSGodComp;
            if (src != null)
            {
                m_bForceGod = src.m_bForceGod;
                m_nGodCount = src.m_nGodCount;
                m_nGodTimeLeft = src.m_nGodTimeLeft;
                m_bAniGod = src.m_bAniGod;
                m_nAniDelayLeft = src.m_nAniDelayLeft;
                m_nAniTimeLeft = src.m_nAniTimeLeft;
                m_strAniKey = src.m_strAniKey;
                m_fOutline = src.m_fOutline;
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSGodComp src = other as LSGodComp;
            if (src != null && GetGod() != src.GetGod())
                OverwriteManager.PushErrorOverwrite(path + "-GetGod", GetGod().ToString(), src.GetGod().ToString());
            base.VerifyOverwrite(path, other);
        }
    }
}
