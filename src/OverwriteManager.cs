using System.Collections.Generic;
using System.Text;

namespace BattleLogic
{
    /// <summary>
    /// Bookkeeping for one rollback pass (main world copied into the predicted world). Every
    /// Overwrite starts with HasOverwrite(this), so an object reached through several references,
    /// or through a cycle, is copied once per pass, each of its classes once. Every
    /// VerifyOverwrite reports differences through PushErrorOverwrite, and GetVerifyResult turns
    /// them into one log text. LSGame clears the caches before each pass.
    /// </summary>
    public static class OverwriteManager
    {
        /// <summary>
        /// Objects already overwritten in this pass, each with the class whose Overwrite copied it
        /// (compared by reference).
        /// </summary>
        public static HashSet<object> OverwriteCaches = new HashSet<object>();

        /// <summary>
        /// How many copies (one per class of an object) of each type were made in this pass.
        /// </summary>
        public static Dictionary<string, int> dictOverwriteCache = new Dictionary<string, int>();

        /// <summary>
        /// Differences found by VerifyOverwrite, by path: the first value is this world's, the
        /// second the source's. A path reported twice keeps its first values.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, string>> dictVerifyCache = new Dictionary<string, KeyValuePair<string, string>>();

        /// <summary>
        /// False the first time obj is seen in this pass (and records it), true afterwards, so the
        /// caller returns before copying a second time. A null obj is never recorded.
        /// </summary>
        public static bool HasOverwrite(object obj)
        {
            return HasOverwrite(obj, null);
        }

        /// <summary>
        /// The check of one class's Overwrite: a subclass's Overwrite checks its object and then
        /// calls its base class's, which checks the same object under its own class, so each
        /// class of the object copies its fields once per pass.
        /// </summary>
        public static bool HasOverwrite<T>(T obj) where T : class
        {
            return HasOverwrite(obj, typeof(T));
        }

        private static bool HasOverwrite(object obj, System.Type level)
        {
            if (obj == null)
                return false;
            if (!OverwriteCaches.Add(new LevelKey(obj, level)))
                return true;

            string typeName = obj.GetType().Name;
            int count;
            dictOverwriteCache.TryGetValue(typeName, out count);
            dictOverwriteCache[typeName] = count + 1;
            return false;
        }

        /// <summary>An object (by reference) and the class whose Overwrite copied it.</summary>
        private sealed class LevelKey
        {
            private readonly object m_obj;
            private readonly System.Type m_level;

            public LevelKey(object obj, System.Type level)
            {
                m_obj = obj;
                m_level = level;
            }

            public override bool Equals(object other)
            {
                LevelKey key = other as LevelKey;
                return key != null && ReferenceEquals(key.m_obj, m_obj) && key.m_level == m_level;
            }

            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_obj) ^ (m_level != null ? m_level.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Records a field that differs after an overwrite.
        /// </summary>
        public static void PushErrorOverwrite(string path, string selfValue, string otherValue)
        {
            if (path == null)
                path = string.Empty;
            if (!dictVerifyCache.ContainsKey(path))
                dictVerifyCache.Add(path, new KeyValuePair<string, string>(selfValue, otherValue));
        }

        /// <summary>
        /// One line for the frame, one line per recorded difference ("path: self != other") and a
        /// line with the overwrite counts per type.
        /// </summary>
        public static string GetVerifyResult(int frameIndex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("[VerifyOverwrite] frame:{0} differences:{1}\r\n", frameIndex, dictVerifyCache.Count);
            foreach (KeyValuePair<string, KeyValuePair<string, string>> kv in dictVerifyCache)
                sb.AppendFormat("{0}: {1} != {2}\r\n", kv.Key, kv.Value.Key, kv.Value.Value);

            sb.AppendFormat("[Overwrite] objects:{0}", OverwriteCaches.Count);
            foreach (KeyValuePair<string, int> kv in dictOverwriteCache)
                sb.AppendFormat(" {0}:{1}", kv.Key, kv.Value);
            return sb.ToString();
        }
    }
}
