/*
 * Protobuf contract, also marked Serializable, for one player in a battle seed: identity, seat and
 * camp, revive and robot settings, star counts, and the heroes the player brings in buddys.
 * BattleServer.CampOf scans the seed's players for a matching player_guid and returns that
 * player's camp, or -1 when none matches, so camp decides which side a reported winner belongs to.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One player of a battle seed, with the heroes (buddys) the player brings.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class PlayerSeedData : IExtensible
    {
        /// <summary>
        /// This is the key that reports are joined on: PVPPlayerInfoLog.player_id,
        /// BattleReportInfo.player_id and Moba3v3Log.player_id are each compared with it.
        /// </summary>
        [ProtoMember(1)]
        public long player_guid;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int head_icon;
        [ProtoMember(4)]
        public string nick_name;
        [ProtoMember(5)]
        public int designation;
        [ProtoMember(6)]
        public int seat_index;
        [ProtoMember(7)]
        public int pos_index;
        /// <summary>
        /// Players with an equal camp form one side in WinningCamp; if two seed entries share a
        /// guid, CampOf returns the first one's camp.
        /// </summary>
        [ProtoMember(8)]
        public int camp;
        [ProtoMember(9)]
        public int fight_score;
        [ProtoMember(10)]
        public int is_robot;
        [ProtoMember(11)]
        public int is_pass_copy;
        [ProtoMember(12)]
        public int curr_score_show;
        [ProtoMember(13)]
        public int section_exp;
        [ProtoMember(14)]
        public int guild_support;
        [ProtoMember(15)]
        public int can_revive;
        [ProtoMember(16)]
        public int cur_revive_times;
        [ProtoMember(17)]
        public int cur_teammate_revie_times;
        [ProtoMember(18)]
        public int revive_remain;
        [ProtoMember(19)]
        public int revive_status;
        [ProtoMember(20)]
        public int give_up_revive_status;
        [ProtoMember(21)]
        public int revive_need_itemId;
        /// <summary>
        /// Repeated field: the list starts empty and decoding adds to it, so it is never null after
        /// construction.
        /// </summary>
        [ProtoMember(22)]
        public List<int> reviveNeedDiamonds = new List<int>();
        [ProtoMember(23)]
        public int robot_attach_percent;
        [ProtoMember(24)]
        public int robot_defense_percent;
        [ProtoMember(25)]
        public int robot_hp_percent;
        [ProtoMember(26)]
        public int cur_star;
        [ProtoMember(27)]
        public int cur_left_star;
        [ProtoMember(28)]
        public int cur_right_star;
        [ProtoMember(29)]
        public int break_through;
        [ProtoMember(30)]
        public int rouse;
        [ProtoMember(31)]
        public AccessoryInfo accessory_info;
        [ProtoMember(32)]
        public MasterShowInfo master_show_info;
        [ProtoMember(33)]
        public List<BuddySeedData> buddys = new List<BuddySeedData>();
        [ProtoMember(34)]
        public List<GateItemInfo> gate = new List<GateItemInfo>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
