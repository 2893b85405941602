using System.Collections.Generic;

namespace GameData
{
    /// <summary>Tutorial guides (Table/GuideNewData.xml): guide series, each bound to a copy, with their steps.</summary>
    public class GuideNewData
    {
        public class GuideStep
        {
            public int SerialId;
            /// <summary>UI asset the step adds at run time.</summary>
            public string dyAddUIKey;
        }

        public class GuideSerial
        {
            public int Id;
            public int copyId;
            public List<GuideStep> stepList = new List<GuideStep>();
        }

        public List<GuideSerial> listSerial = new List<GuideSerial>();

        public List<GuideSerial> GetGuideSerialStepData()
        {
            return listSerial;
        }
    }
}
