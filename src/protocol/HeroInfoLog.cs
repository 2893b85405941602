/*
 * Protobuf-net record of one hero in a battle: energy gathered, added and spent, separate blue
 * energy counters, an mp_less_20_time count, parry successes, and lists of skill use, damage taken
 * per attacker and damage taken per buff. The damage lists reuse BeAttackInfoLog and
 * BeAttackBuffInfoLog, the same types MonsterInfoLog holds.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A hero's part of a battle record.
    /// </summary>
    [ProtoContract]
    public class HeroInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int hero_id;
        [ProtoMember(2)]
        public int collect_enegy;
        [ProtoMember(3)]
        public int energy_add_num;
        [ProtoMember(4)]
        public int energy_cost_num;
        [ProtoMember(5)]
        public int blue_energy_add_num;
        [ProtoMember(6)]
        public int blue_energy_cost_num;
        [ProtoMember(7)]
        public int mp_less_20_time;
        [ProtoMember(8)]
        public int parry_success_times;
        /// <summary>
        /// These three lists start empty, never null after construction.
        /// </summary>
        [ProtoMember(9)]
        public List<SkillInfoLog> skill_list = new List<SkillInfoLog>();
        [ProtoMember(10)]
        public List<BeAttackInfoLog> be_attack_info_list = new List<BeAttackInfoLog>();
        [ProtoMember(11)]
        public List<BeAttackBuffInfoLog> be_attack_buff_list = new List<BeAttackBuffInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
