using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Battle server to client: result of a pick up.
    /// </summary>
    [ProtoContract]
    public class C2GPickDropItemResponse : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
