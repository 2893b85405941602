/*
 * Serializable protobuf-net snapshot of one hero: identity and template, current life, rage and
 * energy values, swap timers, two flags, and nested lists of props, skills and buffs, plus
 * talents, artifact and fashion ids. BattlePropItem, SkillItem, BuddyBuffItem and BuddyAttrTalent
 * travel inside it as embedded messages. Field numbers 1 to 23 fix the wire layout, so renumbering
 * or reusing one breaks data from the other side.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One hero of a player seed.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BuddySeedData : IExtensible
    {
        [ProtoMember(1)]
        public long buddy_guid;
        [ProtoMember(2)]
        public int template_id;
        [ProtoMember(3)]
        public int fight;
        [ProtoMember(4)]
        public int hp_percent;
        /// <summary>
        /// A long, unlike the int rage and energy fields, so life values above 2,147,483,647 fit.
        /// </summary>
        [ProtoMember(5)]
        public long buddy_cur_life;
        [ProtoMember(6)]
        public int buddy_cur_rage;
        [ProtoMember(7)]
        public int buddy_cur_energy;
        [ProtoMember(8)]
        public int buddy_cur_collectEnergy;
        [ProtoMember(9)]
        public int buddy_cur_collectEnergy_step;
        [ProtoMember(10)]
        public int swop_cd;
        [ProtoMember(11)]
        public int swop_round;
        [ProtoMember(12)]
        public bool is_autofight;
        [ProtoMember(13)]
        public bool is_lost;
        [ProtoMember(14)]
        public List<BattlePropItem> props = new List<BattlePropItem>();
        /// <summary>
        /// A single message, null unless set or received; skills and skill2 are lists and start
        /// empty.
        /// </summary>
        [ProtoMember(15)]
        public SkillItem passive_skill;
        [ProtoMember(16)]
        public List<SkillItem> skills = new List<SkillItem>();
        [ProtoMember(17)]
        public List<SkillItem> skill2 = new List<SkillItem>();
        [ProtoMember(18)]
        public List<BuddyBuffItem> buffList = new List<BuddyBuffItem>();
        [ProtoMember(19)]
        public BuddyAttrTalent buddy_talent;
        [ProtoMember(20)]
        public int artifact_template_id;
        [ProtoMember(21)]
        public int artifact_grade;
        [ProtoMember(22)]
        public int artifact_gongji_ratio;
        [ProtoMember(23)]
        public int fashion_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
