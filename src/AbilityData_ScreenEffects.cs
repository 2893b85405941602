/*
 * Holds the screen-darkening state of a skill ability: the dark-screen acting data, whether a wait
 * has started, whether the darkening was done, and a wait time.
 */
namespace BattleLogic
{
	using GameData;
    using static GameData.XplCommon;
	using DeepCopy;
	[DeepCopy.Snapshot]
	public class AbilityData_ScreenEffects : LSSkillAbilityData
	{
        public ActingDarkScreen actingDarkScreen = null;
        private bool m_bStartWait = false;
        private bool m_bDidDark = false;
        private float m_fWaitTime = 0;

        public bool IsStartWait
        {
            get
            {
                return m_bStartWait;
            }
            set
            {
                m_bStartWait = value;
            }
        }


        public bool IsDoDark
        {
            get
            {
                return m_bDidDark;
            }
            set
            {
                m_bDidDark = value;
            }
        }

        public float WaitTime
        {
            get
            {
                return m_fWaitTime;
            }
            set
            {
                m_fWaitTime = value;
            }
        }

        /// <summary>
        /// Only the acting data, the wait time and IsToStart are reset. IsStartWait and IsDoDark
        /// keep their values across a Reset.
        /// </summary>
        public override void Reset()
        {
            actingDarkScreen = null;
            m_fWaitTime = 0;
            IsToStart = false;
        }
	}
}
