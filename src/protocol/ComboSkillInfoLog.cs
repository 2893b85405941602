/*
 * Protobuf-net message for one hero id and skill id pair with its times count, repeated inside
 * ComboInfoLog.combo_skill_info; unknown fields round-trip through the extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Combo count of a skill, in a battle record.
    /// </summary>
    [ProtoContract]
    public class ComboSkillInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int hero_id;
        [ProtoMember(2)]
        public int skill_id;
        [ProtoMember(3)]
        public int times;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
