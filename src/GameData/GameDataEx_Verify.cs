/*
 * Compares a field of one snapshotted object with the same field in the other world. It reports
 * the first difference through OverwriteManager.PushErrorOverwrite, with a path that names the
 * field, a count or an element. Checks run in this order: nulls, then dictionaries, then lists,
 * then plain Equals. ItemEquals and Text serve only the dictionary and list branches.
 */
using System.Collections;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// VerifyOverwrite for plain fields (vectors, numbers, lists, dictionaries) of snapshotted
    /// objects: reports through OverwriteManager when the two worlds differ.
    /// </summary>
    public static class GameDataEx_Verify
    {
        /// <summary>
        /// Values compare with Equals; lists and dictionaries by count and by their values and
        /// strings in order (other elements by runtime type); the first difference is reported.
        /// </summary>
        public static void VerifyOverwrite<T>(T obj, string path, T other)
        {
            // Two nulls count as equal and report nothing. A single null reports "null" against
            // "not null" and looks no further. For a value-type T this test is always false.
            if (obj == null || other == null)
            {
                if (obj != null || other != null)
                    OverwriteManager.PushErrorOverwrite(path, obj == null ? "null" : "not null", other == null ? "null" : "not null");
                return;
            }
            // other must be a dictionary too, or the cast throws. Counts are compared before keys,
            // so when the counts match and every key of dict is found in otherDict, the key sets
            // are the same.
            if (obj is IDictionary dict)
            {
                IDictionary otherDict = (IDictionary)other;
                if (dict.Count != otherDict.Count)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-Count", path), dict.Count.ToString(), otherDict.Count.ToString());
                    return;
                }
                foreach (DictionaryEntry e in dict)
                {
                    // Example: {1:"a"} against {2:"a"} has equal counts, but key 1 is missing in
                    // other, so path[1] is reported as "a" against "no key".
                    if (!otherDict.Contains(e.Key) || !ItemEquals(e.Value, otherDict[e.Key]))
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}[{1}]", path, e.Key), Text(e.Value), otherDict.Contains(e.Key) ? Text(otherDict[e.Key]) : "no key");
                        return;
                    }
                }
                return;
            }
            if (obj is IList list)
            {
                IList otherList = (IList)other;
                if (list.Count != otherList.Count)
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-Count", path), list.Count.ToString(), otherList.Count.ToString());
                    return;
                }
                for (int i = 0; i < list.Count; i++)
                {
                    // Elements are compared by position, so a reordered list reports the first
                    // index where they differ.
                    if (!ItemEquals(list[i], otherList[i]))
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}[{1}]", path, i), Text(list[i]), Text(otherList[i]));
                        return;
                    }
                }
                return;
            }
            if (!obj.Equals(other))
                OverwriteManager.PushErrorOverwrite(path, obj.ToString(), other.ToString());
        }

        private static bool ItemEquals(object a, object b)
        {
            if (a == null || b == null)
                return a == b;
            // Value types and strings compare by value. Any other element counts as equal when
            // both have the same runtime type, so differences inside such objects are not reported
            // here.
            if (a.GetType().IsValueType || a is string)
                return a.Equals(b);
            return a.GetType() == b.GetType();
        }

        private static string Text(object value)
        {
            return value == null ? "null" : value.ToString();
        }
    }
}
