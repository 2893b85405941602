using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// A generated table with one row per id. Read from data/Tableload/{Name}.xml by tablemgr:
    /// the root holds an m_hTbl element with one child per row, keyed by its "key" attribute, whose
    /// attributes are the row's fields.
    /// </summary>
    public class CTable<T> where T : class
    {
        public Dictionary<int, T> m_hTbl = new Dictionary<int, T>();

        /// <summary>The row of the id, or null.</summary>
        public T Get(int id)
        {
            T row;
            m_hTbl.TryGetValue(id, out row);
            return row;
        }
    }
}
