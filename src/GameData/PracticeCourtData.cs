using System.Collections.Generic;

namespace GameData
{
    /// <summary>Practice court (Table/PracticeCourtData.xml): attributes of each dummy template at each level.</summary>
    public class PracticeCourtData
    {
        /// <summary>Attributes by template id, then level.</summary>
        public Dictionary<int, Dictionary<int, Dictionary<AttrID, int>>> practiceLvAttr = new Dictionary<int, Dictionary<int, Dictionary<AttrID, int>>>();
    }
}
