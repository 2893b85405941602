/*
 * Protobuf-net request carrying a client log event: its name, copy, stage and level ids, a battle
 * id held as text, a dead_time value and a free-text reason.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to dynamic server: a client log text.
    /// </summary>
    [ProtoContract]
    public class C2SSubmitClientLogRequest : IExtensible
    {
        [ProtoMember(1)]
        public string event_name;
        [ProtoMember(2)]
        public int copy_id;
        [ProtoMember(3)]
        public int stage_id;
        [ProtoMember(4)]
        public string battle_id;
        [ProtoMember(5)]
        public int level_id;
        /// <summary>
        /// An unsigned 64-bit field, so negative values cannot be represented.
        /// </summary>
        [ProtoMember(6)]
        public ulong dead_time;
        [ProtoMember(7)]
        public string reason;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
