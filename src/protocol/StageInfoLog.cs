/*
 * Protobuf contract for one stage of a battle record: stage-level totals plus the per-player
 * entries (PlayerInfoLog) and per-monster entries of that stage.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A stage's part of a battle record.
    /// </summary>
    [ProtoContract]
    public class StageInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int stage_id;
        [ProtoMember(2)]
        public int player_death_times;
        [ProtoMember(3)]
        public int hero_death_times;
        [ProtoMember(4)]
        public int end_time;
        [ProtoMember(5)]
        public long total_player_hurt;
        /// <summary>
        /// Both lists start empty rather than null; a stage with no players or monsters simply
        /// encodes no entries under tags 6 and 7.
        /// </summary>
        [ProtoMember(6)]
        public List<PlayerInfoLog> players = new List<PlayerInfoLog>();
        [ProtoMember(7)]
        public List<MonsterInfoLog> monsters = new List<MonsterInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
