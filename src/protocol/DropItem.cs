/*
 * Protobuf-net message describing one dropped item by pid, template id, count, pos and drop id;
 * C2GEntityDeadResponse carries a list of them. Field numbers 1 to 5 define the wire format.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// An item dropped in a copy.
    /// </summary>
    [ProtoContract]
    public class DropItem : IExtensible
    {
        [ProtoMember(1)]
        public int pid;
        [ProtoMember(2)]
        public int template_id;
        [ProtoMember(3)]
        public int count;
        [ProtoMember(4)]
        public int pos;
        [ProtoMember(5)]
        public int drop_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
