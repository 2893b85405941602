/*
 * Protobuf-net request sending end-of-battle results: report entries, combo, grade, time, a float
 * lost_rate_state, current hp, monster group count and the nested BattleLog record.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to battle server: battle info at battle end.
    /// </summary>
    [ProtoContract]
    public class C2GBattleInfoRequest : IExtensible
    {
        /// <summary>
        /// Starts empty, so callers can add entries without creating the list.
        /// </summary>
        [ProtoMember(1)]
        public List<BattleReportInfo> report_info_list = new List<BattleReportInfo>();
        [ProtoMember(2)]
        public int combo;
        [ProtoMember(3)]
        public int grade;
        [ProtoMember(4)]
        public int time;
        [ProtoMember(5)]
        public float lost_rate_state;
        [ProtoMember(6)]
        public int cur_hp;
        [ProtoMember(7)]
        public int monster_groups;
        /// <summary>
        /// Null unless assigned; protobuf-net leaves a null message field off the wire.
        /// </summary>
        [ProtoMember(8)]
        public BattleLog battle_log;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
