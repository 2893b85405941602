/*
 * Protobuf-net record of one copy run: copy id and level, two UI type ids, then lists of hero
 * deaths, per-player combos, per-player remaining mp ratios and stages, plus an optional PVP
 * section. It is the node tying HeroDeadInfoLog, ComboInfoLog, CopyPlayerInfoLog and StageInfoLog
 * together.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Copy part of a battle record.
    /// </summary>
    [ProtoContract]
    public class CopyInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int copy_id;
        [ProtoMember(2)]
        public int skill_map_ui_type;
        [ProtoMember(3)]
        public int copy_level;
        [ProtoMember(4)]
        public int move_ui_type;
        [ProtoMember(5)]
        public List<HeroDeadInfoLog> hero_dead_info = new List<HeroDeadInfoLog>();
        [ProtoMember(6)]
        public List<ComboInfoLog> combo_info = new List<ComboInfoLog>();
        [ProtoMember(7)]
        public List<CopyPlayerInfoLog> player_list = new List<CopyPlayerInfoLog>();
        [ProtoMember(8)]
        public List<StageInfoLog> stage_list = new List<StageInfoLog>();
        /// <summary>
        /// A single message that stays null when no PVP data was set or received.
        /// </summary>
        [ProtoMember(9)]
        public PVPInfoLog pvp_info;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
