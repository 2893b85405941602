using System.Collections.Generic;

namespace GameData
{
    /// <summary>A scenario (剧情): its steps, and the end steps played when it is skipped or ends.</summary>
    public class ScenarioUnit
    {
        public int nScenarioID;
        public List<StepUnit> listStep = new List<StepUnit>();
        public List<StepUnit> listEndStep = new List<StepUnit>();
    }
}
