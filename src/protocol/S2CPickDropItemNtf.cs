using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Server to client: a dropped item was picked.
    /// </summary>
    [ProtoContract]
    public class S2CPickDropItemNtf : IExtensible
    {
        [ProtoMember(1)]
        public PlayerProfile profile;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
