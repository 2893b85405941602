/*
 * Protobuf-net record of one monster template in a battle: its type and count, which skills killed
 * it and how often, the skills it used, and damage it took by attacker and by buff. The nested
 * KilledSkillInfoLog is its own message, with its own field numbers and extension object,
 * serialized inside be_killed_skill_list. SkillInfoLog, BeAttackInfoLog and BeAttackBuffInfoLog
 * are shared with HeroInfoLog.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A monster's part of a battle record.
    /// </summary>
    [ProtoContract]
    public class MonsterInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int template_id;
        [ProtoMember(2)]
        public int type;
        [ProtoMember(3)]
        public int count;
        [ProtoMember(4)]
        public List<KilledSkillInfoLog> be_killed_skill_list = new List<KilledSkillInfoLog>();
        [ProtoMember(5)]
        public List<SkillInfoLog> skill_list = new List<SkillInfoLog>();
        [ProtoMember(6)]
        public List<BeAttackInfoLog> be_attack_info_list = new List<BeAttackInfoLog>();
        [ProtoMember(7)]
        public List<BeAttackBuffInfoLog> be_attack_buff_list = new List<BeAttackBuffInfoLog>();

        /// <summary>
        /// How often a skill killed this monster.
        /// </summary>
        [ProtoContract]
        public class KilledSkillInfoLog : IExtensible
        {
            [ProtoMember(1)]
            public int skill_id;
            [ProtoMember(2)]
            public int count;

            /// <summary>
            /// Separate from the outer class's field below; each message keeps its own unknown
            /// fields.
            /// </summary>
            private IExtension __pbn__extensionData;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            {
                return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
            }
        }

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
