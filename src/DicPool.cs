using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// Reuses emptied dictionaries of one key and value type (OptimizationSwitch.gc_type).
    /// </summary>
    public static class DicPool<K, V>
    {
        private static readonly Stack<Dictionary<K, V>> s_pool = new Stack<Dictionary<K, V>>();

        /// <summary>
        /// An empty dictionary, from the pool when it has one.
        /// </summary>
        public static Dictionary<K, V> Create()
        {
            return s_pool.Count > 0 ? s_pool.Pop() : new Dictionary<K, V>();
        }

        /// <summary>
        /// Empties dict, returns it to the pool and sets the reference to null.
        /// </summary>
        public static void Destroy(ref Dictionary<K, V> dict)
        {
            if (dict == null)
                return;
            dict.Clear();
            s_pool.Push(dict);
            dict = null;
        }
    }
}
