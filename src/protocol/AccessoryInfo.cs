/*
 * Carries no fields of its own; protobuf-net keeps any unknown fields received for it in
 * __pbn__extensionData through IExtensible, so they are written out again.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// The accessories a player shows.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class AccessoryInfo : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
