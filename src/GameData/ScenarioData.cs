/*
 * Holds the scenario tables in four dictionaries keyed by id; each getter looks its id up with
 * TryGetValue and returns null when the id is absent, so callers must check the result.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>Scenarios (Table/ScenarioData.xml): stage triggers by stage id, scenarios, dialogs and bubbles.</summary>
    public class ScenarioData
    {
        /// <summary>
        /// Keyed by stage id; each value holds all triggers of that stage.
        /// </summary>
        public Dictionary<int, StageTrigger> dictStageTrigger = new Dictionary<int, StageTrigger>();
        public Dictionary<int, ScenarioUnit> dictScenario = new Dictionary<int, ScenarioUnit>();
        public Dictionary<int, ScenarioDialog> dictDialog = new Dictionary<int, ScenarioDialog>();
        public Dictionary<int, Bubble> dictBubble = new Dictionary<int, Bubble>();

        public StageTrigger GetStageTrigger(int stageID)
        {
            StageTrigger result;
            // A missing id leaves result at its default rather than throwing.
            dictStageTrigger.TryGetValue(stageID, out result);
            return result;
        }

        public ScenarioUnit GetScenarioUnit(int scenarioID)
        {
            ScenarioUnit result;
            dictScenario.TryGetValue(scenarioID, out result);
            return result;
        }

        public ScenarioDialog GetScenarioDialog(int dialogID)
        {
            ScenarioDialog result;
            dictDialog.TryGetValue(dialogID, out result);
            return result;
        }

        /// <summary>
        /// Despite its name, this reads dictBubble by bubble id.
        /// </summary>
        public Bubble GetBubbleTalk(int bubbleID)
        {
            Bubble result;
            dictBubble.TryGetValue(bubbleID, out result);
            return result;
        }
    }
}
