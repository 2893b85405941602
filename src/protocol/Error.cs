/*
 * Protobuf-net message carrying an int error code and a text info string; info stays null when the
 * sender leaves it unset.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Error answer of a server call.
    /// </summary>
    [ProtoContract]
    public class Error : IExtensible
    {
        [ProtoMember(1)]
        public int code;
        [ProtoMember(2)]
        public string info;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
