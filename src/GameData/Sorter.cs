using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Compares two items by several keys in turn: rules are added most important first, and
    /// DoSort gives the result of the first rule whose values differ (0 when all are equal).
    /// </summary>
    public class Sorter
    {
        private struct Rule
        {
            public double a;
            public double b;
            public bool ascending;
        }

        private readonly List<Rule> m_rules = new List<Rule>();

        public void Clear()
        {
            m_rules.Clear();
        }

        /// <summary>Adds a key: a of the first item, b of the second, smaller first when ascending.</summary>
        public void AddSortRule(double a, double b, bool ascending)
        {
            m_rules.Add(new Rule { a = a, b = b, ascending = ascending });
        }

        /// <summary>Negative when the first item goes first, positive when the second does.</summary>
        public int DoSort()
        {
            for (int i = 0; i < m_rules.Count; i++)
            {
                int c = m_rules[i].a.CompareTo(m_rules[i].b);
                if (c != 0)
                    return m_rules[i].ascending ? c : -c;
            }
            return 0;
        }
    }
}
