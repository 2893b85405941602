/*
 * Protobuf-net message for one hero in a PVP record: a long buddy id, live and active time as
 * ints, and end hp as a long, on fields 1 to 4.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A hero's part of a pvp record.
    /// </summary>
    [ProtoContract]
    public class PVPBuddyInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long buddy_id;
        [ProtoMember(2)]
        public int live_time;
        [ProtoMember(3)]
        public int active_time;
        [ProtoMember(4)]
        public long end_hp;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
