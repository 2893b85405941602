using System.Collections.Generic;

namespace GameData
{
    /// <summary>Common skill voices (Table/AudioData.xml): the sound id each hero uses for a common voice.</summary>
    public class AudioData
    {
        /// <summary>Sound ids by hero template id, then common voice id.</summary>
        public Dictionary<int, Dictionary<int, string>> dictCommonSkillVoice = new Dictionary<int, Dictionary<int, string>>();

        /// <summary>The hero's sound for the voice; "" when it has none.</summary>
        public string GetCommonSkillVoice(int templateID, int commonVoiceID)
        {
            Dictionary<int, string> voices;
            string result;
            if (dictCommonSkillVoice.TryGetValue(templateID, out voices) && voices.TryGetValue(commonVoiceID, out result))
            {
                return result;
            }
            return "";
        }
    }
}
