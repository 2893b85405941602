/*
 * Protobuf-net message with no declared fields; anything it receives on the wire is kept in the
 * extension object and written back out.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One effect of an item.
    /// </summary>
    [ProtoContract]
    public class ItemEffInfo : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
