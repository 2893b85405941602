using System;

namespace GameData
{
    /// <summary>
    /// One scenario trigger of a stage: on which message type (nType, a ScenarioTriggerType) it
    /// listens, which scenario it starts, after how many frames, and for which actors
    /// (nActorType 0: any, 1: characters, 2: monsters). A unit fires once until it is reset.
    /// </summary>
    public class Stage_TriggerUnit
    {
        public int id;
        public int nType;
        /// <summary>The trigger type as configured (a ScenarioTriggerType value).</summary>
        public int trigger;
        public int nScenarioID;
        public int nActorType;
        /// <summary>Frames between firing and starting the scenario.</summary>
        public int nDelayTime;

        protected bool m_bTriggered;
        protected int m_nDelayFrames;

        /// <summary>
        /// Whether the message (its arguments arg) fires this unit. The base unit fires on the
        /// first message of its type.
        /// </summary>
        public virtual bool CheckIsTrigger(object[] arg)
        {
            if (m_bTriggered)
                return false;
            m_bTriggered = true;
            m_nDelayFrames = 0;
            return true;
        }

        /// <summary>Counts one frame of the delay; true once nDelayTime frames have passed.</summary>
        public bool CheckDelayTrigger()
        {
            m_nDelayFrames++;
            return m_nDelayFrames >= nDelayTime;
        }

        /// <summary>Makes the unit able to fire again.</summary>
        public virtual void Reset()
        {
            m_bTriggered = false;
            m_nDelayFrames = 0;
        }

        /// <summary>Reads arg[index] as a number; false when it is missing or not a number.</summary>
        protected static bool TryGetLong(object[] arg, int index, out long value)
        {
            value = 0;
            if (arg == null || index >= arg.Length || arg[index] == null)
                return false;
            if (arg[index] is IConvertible)
            {
                try
                {
                    value = Convert.ToInt64(arg[index]);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return false;
        }
    }
}
