/*
 * Protobuf-net request reporting one damage event: which hero, how much hp, the buff, attacker,
 * skill and skill section behind it, the frame number, and whether and how large the target is.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to game server: report of one damage dealt.
    /// </summary>
    [ProtoContract]
    public class C2GAttackHurtRequest : IExtensible
    {
        [ProtoMember(1)]
        public long buddy_guid;
        /// <summary>
        /// Holds values up to 2,147,483,647, while target_max_hp uses a long.
        /// </summary>
        [ProtoMember(2)]
        public int hurt_hp;
        [ProtoMember(3)]
        public int buff_id;
        [ProtoMember(4)]
        public int frame_num;
        [ProtoMember(5)]
        public bool is_boss;
        [ProtoMember(6)]
        public long target_max_hp;
        [ProtoMember(7)]
        public int attacker_id;
        [ProtoMember(8)]
        public int skill_id;
        [ProtoMember(9)]
        public int skill_section;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
