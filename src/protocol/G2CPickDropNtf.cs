using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Game server to client: a player picked a dropped item.
    /// </summary>
    [ProtoContract]
    public class G2CPickDropNtf : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
