/*
 * Serializable protobuf-net message for one carried copy item: item id, level, pos_index, status
 * and its BattlePropItem list. The list starts empty, so code can add props without creating it,
 * and deserialized props are appended to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A copy item (magic item) a player carries into the battle.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class GateItemInfo : IExtensible
    {
        [ProtoMember(1)]
        public int item_id;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int pos_index;
        [ProtoMember(4)]
        public int status;
        [ProtoMember(5)]
        public List<BattlePropItem> prop_list = new List<BattlePropItem>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
