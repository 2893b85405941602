namespace GameData
{
    /// <summary>
    /// A copy (dungeon) item as the battle builds it from an item id or from the server's gate
    /// item info; BattleCopyItem adds the battle state.
    /// </summary>
    public class CopyItemData : ItemData
    {
        /// <summary>Player seat that alone may pick it up; 0 for anyone.</summary>
        public int nPicker;

        /// <summary>Makes item (a new T when null) the item of id itemID, refreshed from its data.</summary>
        public static void AddData<T>(int itemID, ref T item) where T : CopyItemData, new()
        {
            if (item == null)
                item = new T();
            item.m_nItemID = itemID;
            item.UpdateItemData(true);
        }

        /// <summary>
        /// Makes item (a new T when null) the server's gate item: its id, level and attributes.
        /// With isOnlyShowData the item is for display only and keeps no attributes.
        /// </summary>
        public static void AddData<T>(protocol.GateItemInfo info, ref T item, bool isOnlyShowData = false) where T : BattleCopyItem, new()
        {
            AddData(info.item_id, ref item);
            item.level = info.level;
            if (isOnlyShowData || info.prop_list == null)
                return;
            foreach (var prop in info.prop_list)
                item.SetAttrDouble((AttrID)prop.id, prop.value);
        }

        /// <summary>
        /// Makes item (a new T when null) the server's dropped item: the item of its template id,
        /// with its pid and count.
        /// </summary>
        public static void AddData<T>(protocol.DropItem drop, ref T item) where T : BattleCopyItem, new()
        {
            AddData(drop.template_id, ref item);
            item.pid = drop.pid;
            item.count = drop.count;
        }

        public override void Overwrite(ItemData other)
        {
            base.Overwrite(other);
            CopyItemData o = other as CopyItemData;
            if (o != null)
                nPicker = o.nPicker;
        }
    }
}
