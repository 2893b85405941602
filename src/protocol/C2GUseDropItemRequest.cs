/*
 * Protobuf-net request naming a user and hero by long ids, the dropped item by droppid, a skill id
 * and a use count, on fields 1 to 5.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to battle server: use a picked item.
    /// </summary>
    [ProtoContract]
    public class C2GUseDropItemRequest : IExtensible
    {
        [ProtoMember(1)]
        public long user_id;
        [ProtoMember(2)]
        public long buddy_guid;
        [ProtoMember(3)]
        public int droppid;
        [ProtoMember(4)]
        public int skillid;
        /// <summary>
        /// Not checked here; any int, including zero or negative, is sent as given.
        /// </summary>
        [ProtoMember(5)]
        public int use_count;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
