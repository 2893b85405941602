/*
 * Field-less protobuf contract for an empty message: it encodes to no bytes, and any fields
 * received are kept only in the extension slot.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Empty answer of a server call.
    /// </summary>
    [ProtoContract]
    public class Void : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
