using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A copy (dungeon) item in the battle: a dropped or carried item with its type, use, pick-up
    /// rules, owner heroes and its attributes by id.
    /// </summary>
    public class BattleCopyItem : CopyItemData
    {
        public int pid;
        public int m_nCopyItemID;
        /// <summary>Item type (EM_ItemType); 2, 3 and 4 can be picked up.</summary>
        public int m_nType;
        public int m_nSubType;
        /// <summary>What using it does (CopyItemUseType).</summary>
        public int m_nUseType;
        public int m_nQuality;
        public string m_strPickUpShowName;
        public string strCustom;
        public int level;
        public int count;
        public int pveMaxCount;
        public int dropIndex;
        public int pickUpScore;
        /// <summary>Time (ms) it stays on the ground.</summary>
        public int existTime;
        public int realUseCD;
        public bool bAutoUse;
        public bool touch_autoPickup;
        public bool bIsRelicUsing;
        public bool isMagic;
        public FiveElements fiveElements;
        /// <summary>Template ids of the heroes that may carry it; empty for every hero.</summary>
        public List<int> heroOwnerId = new List<int>();
        public List<protocol.ItemEffInfo> copyItemTalentServerInfo;
        /// <summary>The attribute ids the item has, in order.</summary>
        public List<AttrID> attrs = new List<AttrID>();
        private Dictionary<AttrID, int> m_dictAttr = new Dictionary<AttrID, int>();
        /// <summary>Damage values of a gate item by damage attribute id.</summary>
        public Dictionary<int, int> dictGateItemDamage = new Dictionary<int, int>();

        /// <summary>
        /// Fills the item from its row of the copy item table (tablemgr.g_oTblCopyItem); the copy
        /// item id is the item id. An id without a row keeps the values as set.
        /// </summary>
        public override void UpdateItemData(bool bForce)
        {
            m_nCopyItemID = m_nItemID;
            Tableload.StrucCTblCopyItem row = Tableload.tablemgr.Instance.g_oTblCopyItem.Get(m_nItemID);
            if (row == null)
                return;
            m_strName = row.m_strName;
            m_nType = row.m_nType;
            m_nUseType = row.m_nUseType;
            m_nUseValue = row.m_nUseValue;
            bAutoUse = row.m_bAutoUse;
            touch_autoPickup = row.m_bTouchAutoPickup;
            m_strPickUpShowName = row.m_strPickUpShowName;
            pickUpScore = row.m_nPickUpScore;
        }

        /// <summary>The value of an attribute of the item; 0 when it has none.</summary>
        public int GetAttrDouble(AttrID attrID)
        {
            int value;
            return m_dictAttr.TryGetValue(attrID, out value) ? value : 0;
        }

        /// <summary>Sets an attribute of the item (adding it to attrs when new).</summary>
        public void SetAttrDouble(AttrID attrID, double value)
        {
            if (!m_dictAttr.ContainsKey(attrID))
                attrs.Add(attrID);
            m_dictAttr[attrID] = (int)value;
        }

        public Dictionary<int, int> GetGateItemDamage()
        {
            return dictGateItemDamage;
        }

        /// <summary>
        /// Called after the item is used. The attributes stay as the server set them; nothing is
        /// added on the battle side.
        /// </summary>
        public void SetAttrAddition()
        {
        }

        public override void Overwrite(ItemData other)
        {
            base.Overwrite(other);
            BattleCopyItem o = other as BattleCopyItem;
            if (o == null)
                return;
            pid = o.pid;
            m_nCopyItemID = o.m_nCopyItemID;
            m_nType = o.m_nType;
            m_nSubType = o.m_nSubType;
            m_nUseType = o.m_nUseType;
            m_nQuality = o.m_nQuality;
            m_strPickUpShowName = o.m_strPickUpShowName;
            strCustom = o.strCustom;
            level = o.level;
            count = o.count;
            pveMaxCount = o.pveMaxCount;
            dropIndex = o.dropIndex;
            pickUpScore = o.pickUpScore;
            existTime = o.existTime;
            realUseCD = o.realUseCD;
            bAutoUse = o.bAutoUse;
            touch_autoPickup = o.touch_autoPickup;
            bIsRelicUsing = o.bIsRelicUsing;
            isMagic = o.isMagic;
            fiveElements = o.fiveElements;
            heroOwnerId = new List<int>(o.heroOwnerId);
            copyItemTalentServerInfo = o.copyItemTalentServerInfo;
            attrs = new List<AttrID>(o.attrs);
            m_dictAttr = new Dictionary<AttrID, int>(o.m_dictAttr);
            dictGateItemDamage = o.dictGateItemDamage;
        }
    }
}
