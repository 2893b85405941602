/*
 * Protobuf contract for one player's figures in a stage record, carried in StageInfoLog.players,
 * with that player's per-hero entries in hero_list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A player's part of a battle record.
    /// </summary>
    [ProtoContract]
    public class PlayerInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long guid;
        [ProtoMember(2)]
        public int total_attack_damage;
        [ProtoMember(3)]
        public int be_attacked_time;
        [ProtoMember(4)]
        public List<HeroInfoLog> hero_list = new List<HeroInfoLog>();

        /// <summary>
        /// Keeps wire fields that this contract has no member for, so decoding and re-encoding does
        /// not drop them.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
