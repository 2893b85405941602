using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The scenario triggers of a stage.
    /// </summary>
    public class StageTrigger
    {
        public List<Stage_TriggerUnit> m_stageTrigger = new List<Stage_TriggerUnit>();

        /// <summary>Makes every trigger able to fire again (when the stage starts).</summary>
        public void Reset()
        {
            for (int i = 0; i < m_stageTrigger.Count; i++)
                m_stageTrigger[i].Reset();
        }
    }
}
