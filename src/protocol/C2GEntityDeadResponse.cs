/*
 * Protobuf-net response listing the DropItem messages an entity left and a Vector3Info position;
 * the list starts empty, so a reply with no drops deserializes to an empty list, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Battle server to client: drops of a dead entity.
    /// </summary>
    [ProtoContract]
    public class C2GEntityDeadResponse : IExtensible
    {
        [ProtoMember(1)]
        public List<DropItem> drop_items = new List<DropItem>();
        [ProtoMember(2)]
        public Vector3Info pos;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
