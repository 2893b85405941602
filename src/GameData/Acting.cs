using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// An animation acting: the animation names it may play, by weapon index (an index with
    /// several names plays one of them at random).
    /// </summary>
    public class Acting
    {
        public Dictionary<int, List<string>> dicAnimName = new Dictionary<int, List<string>>();

        /// <summary>
        /// The first name of weapon index 0, for an acting played without an entity; "" when
        /// there is none.
        /// </summary>
        public string GetAniName()
        {
            List<string> values;
            if (dicAnimName.TryGetValue(0, out values) && values.Count > 0)
                return values[0];
            return "";
        }
    }
}
