/*
 * Protobuf-net message holding one buff's hit count and its summed damage; fields are matched by
 * number 1 to 3, not by name.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Damage taken from a buff, in a battle record.
    /// </summary>
    [ProtoContract]
    public class BeAttackBuffInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public int buff_id;
        [ProtoMember(2)]
        public int damage_times;
        [ProtoMember(3)]
        public long damage;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
