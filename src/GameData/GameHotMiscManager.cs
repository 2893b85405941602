using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The hot misc settings, read from GameHotMisc.xml in the data folder (DataLayer.DataPath):
    /// a DamageOn attribute and an m_dictValues element with one child per setting, its name in
    /// the "key" attribute and its value as text. Settings the file does not give are 0 or "".
    /// </summary>
    public class GameHotMiscManager
    {
        private static GameHotMiscManager s_instance;
        private static string s_loadedPath;

        /// <summary>Whether damage numbers are logged.</summary>
        public bool DamageOn;

        public Dictionary<GameHotMiscType, string> m_dictValues = new Dictionary<GameHotMiscType, string>();

        public static GameHotMiscManager Instance()
        {
            if (s_instance == null || s_loadedPath != DataLayer.DataPath)
            {
                s_loadedPath = DataLayer.DataPath;
                s_instance = new DataLoader().LoadXmlObject<GameHotMiscManager>("GameHotMisc.xml");
            }
            return s_instance;
        }

        public int GetHotMiscIntValue(GameHotMiscType type)
        {
            int value;
            return int.TryParse(GetHotMiscStringValue(type), out value) ? value : 0;
        }

        public string GetHotMiscStringValue(GameHotMiscType type)
        {
            string text;
            return m_dictValues.TryGetValue(type, out text) && text != null ? text : "";
        }
    }
}
