using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Battle server to client: result of an item use.
    /// </summary>
    [ProtoContract]
    public class C2GUseDropItemResponse : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
