/*
 * Carries the battle's start data from the game server: players and watchers, copy, level and
 * stage, room and frame settings, buffs and mode values. protobuf-net matches members by tags 1 to
 * 33, not by names, so the numbers tie this class to the server's message. Each list is created
 * empty and protobuf-net runs the field initializers, so a seed without a repeated field still
 * gives an empty list, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Server battle seed: the copy, the room and every player, as the game server sends it at battle start.
    /// </summary>
    [ProtoContract]
    public class BattleSeedData : IExtensible
    {
        [ProtoMember(1)]
        public List<PlayerSeedData> players = new List<PlayerSeedData>();
        [ProtoMember(2)]
        public List<PlayerSeedData> watchers = new List<PlayerSeedData>();
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public int challenge_type;
        [ProtoMember(5)]
        public int group_id;
        [ProtoMember(6)]
        public int copy_id;
        [ProtoMember(7)]
        public int level_id;
        [ProtoMember(8)]
        public int diff;
        [ProtoMember(9)]
        public int first_stage_id;
        [ProtoMember(10)]
        public int last_scene_id;
        [ProtoMember(11)]
        public int next_door_id;
        [ProtoMember(12)]
        public int matchmaking_id;
        [ProtoMember(13)]
        public long room_id;
        [ProtoMember(14)]
        public int random_seed;
        [ProtoMember(15)]
        public int frame_num;
        [ProtoMember(16)]
        public int self_seat_id;
        [ProtoMember(17)]
        public int is_reconnect;
        [ProtoMember(18)]
        public int copy_elapse_time;
        [ProtoMember(19)]
        public List<int> scene_bufflist = new List<int>();
        [ProtoMember(20)]
        public List<BuffItem> buff_list = new List<BuffItem>();
        /// <summary>
        /// boss_cur_bedamage is long, as in the record's damage fields, while running_hero_boss_hp
        /// is int.
        /// </summary>
        [ProtoMember(21)]
        public long boss_cur_bedamage;
        [ProtoMember(22)]
        public int mythic_level;
        [ProtoMember(23)]
        public List<MythicWord> mythic_words = new List<MythicWord>();
        [ProtoMember(24)]
        public int tower_id;
        [ProtoMember(25)]
        public int heroes_war_city_id;
        [ProtoMember(26)]
        public int heroes_war_suppress;
        [ProtoMember(27)]
        public int running_hero_difficulty;
        [ProtoMember(28)]
        public int running_hero_boss_hp;
        /// <summary>
        /// The peak_ values are five ints under tags 29 to 33; a seed that omits one leaves it at
        /// 0.
        /// </summary>
        [ProtoMember(29)]
        public int peak_normal_attach;
        [ProtoMember(30)]
        public int peak_skill_attach;
        [ProtoMember(31)]
        public int peak_normal_defense;
        [ProtoMember(32)]
        public int peak_skill_defense;
        [ProtoMember(33)]
        public int peak_hp;

        /// <summary>
        /// Keeps unknown fields, such as any tag above 33, so a reserialised seed still carries
        /// them.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
