/*
 * Protobuf contract for one skill's entry in a battle record; the tags 1 to 5 fix each field's
 * place on the wire, so renumbering them breaks decoding of data already written.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A skill's part of a battle record.
    /// </summary>
    [ProtoContract]
    public class SkillInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int skill_id;
        [ProtoMember(2)]
        public int skill_type;
        [ProtoMember(3)]
        public int merge_index;
        [ProtoMember(4)]
        public int use_times;
        [ProtoMember(5)]
        public long all_damage;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
