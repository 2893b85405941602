/*
 * Protobuf contract that pairs a skill index with a count for a battle record; both are ints under
 * tags 1 and 2, and unknown wire fields are kept in the extension slot.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One skill's use count in a battle record.
    /// </summary>
    [ProtoContract]
    public class SkillLog : IExtensible
    {
        [ProtoMember(1)]
        public int skill_index;
        [ProtoMember(2)]
        public int times;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
