using System.Collections.Generic;

namespace GameData
{
    /// <summary>Matchmaking modes (Table/MatchModuleData.xml): the match type of each matchmaking id.</summary>
    public class MatchModuleData
    {
        public Dictionary<int, int> dictMatchType = new Dictionary<int, int>();

        /// <summary>Match type of a matchmaking id; 0 when the id is not listed.</summary>
        public int GetTypeByMatchId(int matchID)
        {
            int result;
            dictMatchType.TryGetValue(matchID, out result);
            return result;
        }
    }
}
