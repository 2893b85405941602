namespace GameData
{
    /// <summary>
    /// An item in the battle: its id, name, how many, and the value its use type works with
    /// (a buff, skill or relic id).
    /// </summary>
    public class ItemData
    {
        public int m_nItemID;
        public string m_strName;
        public int pCount;
        public int m_nUseValue;

        /// <summary>
        /// Refreshes the data that follows from m_nItemID. The battle keeps no item table of its
        /// own, so the values stay as set; bForce is kept for the callers.
        /// </summary>
        public virtual void UpdateItemData(bool bForce)
        {
        }

        /// <summary>Copies other's values; items of a subclass copy their own fields too.</summary>
        public virtual void Overwrite(ItemData other)
        {
            m_nItemID = other.m_nItemID;
            m_strName = other.m_strName;
            pCount = other.pCount;
            m_nUseValue = other.m_nUseValue;
        }
    }
}
