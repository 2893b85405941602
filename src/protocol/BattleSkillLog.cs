/*
 * Protobuf-net message pairing a hero id with its skill-use entries, keeping any unknown wire
 * fields in a lazily created extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Skill use of a hero in a battle record.
    /// </summary>
    [ProtoContract]
    public class BattleSkillLog : IExtensible
    {
        [ProtoMember(1)]
        public int buddy_id;
        [ProtoMember(2)]
        public List<SkillLog> skill_log = new List<SkillLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
