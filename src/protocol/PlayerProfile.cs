using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A player's profile as the servers keep it.
    /// </summary>
    [ProtoContract]
    public class PlayerProfile : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
