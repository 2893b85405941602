using System.Collections.Generic;

namespace Tableload
{
    /// <summary>
    /// A generated table with several rows per id. Read from data/Tableload/{Name}.xml by tablemgr:
    /// the root holds an m_hTbl element with one child per id ("key" attribute), which holds the
    /// rows of that id as children.
    /// </summary>
    public class CTableList<T> where T : class
    {
        public Dictionary<int, List<T>> m_hTbl = new Dictionary<int, List<T>>();

        /// <summary>The rows of the id, or null.</summary>
        public List<T> Get(int id)
        {
            List<T> rows;
            m_hTbl.TryGetValue(id, out rows);
            return rows;
        }
    }
}
