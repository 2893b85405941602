/*
 * Protobuf-net message grouping, under one player id, template id and type, the per-skill damage
 * entries described by BeAttackSkillInfoLog; unknown wire fields survive through the extension
 * hook.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Damage taken, in a battle record.
    /// </summary>
    [ProtoContract]
    public class BeAttackInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        [ProtoMember(2)]
        public int template_id;
        [ProtoMember(3)]
        public int type;
        [ProtoMember(4)]
        public List<BeAttackSkillInfoLog> be_attack_skill_list = new List<BeAttackSkillInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
