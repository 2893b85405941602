/*
 * Protobuf-net request reporting an entity death: its pid and template id, the stage, current
 * combo, and the ids in kill_buddy, killitem and killskill plus death_by_killed. All eight fields
 * are plain ints on wire numbers 1 to 8.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to battle server: an entity of the copy died.
    /// </summary>
    [ProtoContract]
    public class C2GEntityDeadRequest : IExtensible
    {
        [ProtoMember(1)]
        public int pid;
        [ProtoMember(2)]
        public int combo;
        [ProtoMember(3)]
        public int kill_buddy;
        [ProtoMember(4)]
        public int stage_id;
        [ProtoMember(5)]
        public int template_id;
        [ProtoMember(6)]
        public int killitem;
        [ProtoMember(7)]
        public int killskill;
        [ProtoMember(8)]
        public int death_by_killed;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
