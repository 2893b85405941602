/*
 * Protobuf-net message for one skill's use count and summed damage, held as an entry of
 * BeAttackInfoLog's list; wire fields are numbered 1 to 3.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Damage taken from a skill, in a battle record.
    /// </summary>
    [ProtoContract]
    public class BeAttackSkillInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int skill_id;
        [ProtoMember(2)]
        public int use_times;
        [ProtoMember(3)]
        public long damage;

        /// <summary>
        /// Null until GetExtensionObject is called with createIfMissing true.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
