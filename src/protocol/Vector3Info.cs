/*
 * Protobuf contract for a point given as three floats x, y and z under tags 1 to 3; a coordinate
 * missing from the message decodes as 0, so an absent position reads as the origin.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A position sent by a server.
    /// </summary>
    [ProtoContract]
    public class Vector3Info : IExtensible
    {
        [ProtoMember(1)]
        public float x;
        [ProtoMember(2)]
        public float y;
        [ProtoMember(3)]
        public float z;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
