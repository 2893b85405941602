using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// A set of attribute values keyed by attribute id (AttrID as int). Missing ids read as 0.
    /// </summary>
    [DeepCopy.Snapshot]
    public class AttrDict
    {
        private Dictionary<int, long> m_dict = new Dictionary<int, long>();

        /// <summary>The values by attribute id; callers read and iterate it.</summary>
        public Dictionary<int, long> GetDict()
        {
            return m_dict;
        }

        public long GetAttr(int attrID)
        {
            long value;
            return m_dict.TryGetValue(attrID, out value) ? value : 0;
        }

        public long GetAttr(AttrID attrID)
        {
            return GetAttr((int)attrID);
        }

        /// <summary>Sets the value, replacing any earlier one.</summary>
        public void OverwriteAttr(int attrID, long value)
        {
            m_dict[attrID] = value;
        }

        public void OverwriteAttr(AttrID attrID, long value)
        {
            OverwriteAttr((int)attrID, value);
        }

        /// <summary>Adds delta to the value.</summary>
        public void ModifyAttr(int attrID, long delta)
        {
            m_dict[attrID] = GetAttr(attrID) + delta;
        }

        public void ModifyAttr(AttrID attrID, long delta)
        {
            ModifyAttr((int)attrID, delta);
        }

        public void Clear()
        {
            m_dict.Clear();
        }

        /// <summary>Adds every value of b into a, id by id, and returns a.</summary>
        public static AttrDict operator +(AttrDict a, AttrDict b)
        {
            if (b != null)
            {
                foreach (KeyValuePair<int, long> kv in b.m_dict)
                    a.ModifyAttr(kv.Key, kv.Value);
            }
            return a;
        }

        /// <summary>Makes this hold exactly the values of other.</summary>
        public void Overwrite(AttrDict other)
        {
            m_dict.Clear();
            foreach (KeyValuePair<int, long> kv in other.m_dict)
                m_dict[kv.Key] = kv.Value;
        }

        public void VerifyOverwrite(string path, AttrDict other)
        {
            if (m_dict.Count != other.m_dict.Count)
                OverwriteManager.PushErrorOverwrite($"{path}-count", m_dict.Count.ToString(), other.m_dict.Count.ToString());
            foreach (KeyValuePair<int, long> kv in m_dict)
            {
                long otherValue = other.GetAttr(kv.Key);
                if (kv.Value != otherValue)
                    OverwriteManager.PushErrorOverwrite($"{path}-{kv.Key}", kv.Value.ToString(), otherValue.ToString());
            }
        }
    }
}
