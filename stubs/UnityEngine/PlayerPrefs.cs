// Stands in for the Unity engine's UnityEngine.PlayerPrefs: player settings by key, kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Player settings by key, kept in memory. A key never set reads as the default (0).
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> s_dictInt = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_dictInt)
            {
                return s_dictInt.TryGetValue(key, out int value) ? value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (s_dictInt)
            {
                s_dictInt[key] = value;
            }
        }
    }
}
