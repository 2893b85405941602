/*
 * Serializable protobuf-net message carrying one title id on wire number 1; unknown fields are
 * preserved through the lazily created extension object.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// What other players see of a player (title).
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class MasterShowInfo : IExtensible
    {
        [ProtoMember(1)]
        public int title_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
