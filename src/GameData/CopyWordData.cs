/*
 * Looks up copy word records by word id and returns the record for one word.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>Copy words (Table/CopyWordData.xml) by word id.</summary>
    public class CopyWordData
    {
        public Dictionary<int, CopyWordInfo> dictWord = new Dictionary<int, CopyWordInfo>();

        public CopyWordInfo GetWordInfo(int wordID)
        {
            CopyWordInfo result;
            // On a miss TryGetValue leaves result null, so an unknown word id returns null.
            dictWord.TryGetValue(wordID, out result);
            return result;
        }
    }
}
