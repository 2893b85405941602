/*
 * Maps show ids to performance scene data; GetPerformSceneData returns null for an unknown id
 * instead of throwing, since TryGetValue leaves the default in place.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>Scenario performance scenes (Table/ScenarioPerformData.xml) by show id.</summary>
    public class ScenarioPerformData
    {
        public Dictionary<int, PerformSceneData> dictPerformScene = new Dictionary<int, PerformSceneData>();

        public PerformSceneData GetPerformSceneData(int showID)
        {
            PerformSceneData result;
            dictPerformScene.TryGetValue(showID, out result);
            return result;
        }
    }
}
