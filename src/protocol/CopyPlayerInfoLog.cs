/*
 * Protobuf-net message pairing a player id with a remain_mp_ratio int; CopyInfoLog.player_list
 * holds a list of these, and unknown fields survive via the extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A player's part of a copy record.
    /// </summary>
    [ProtoContract]
    public class CopyPlayerInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        [ProtoMember(2)]
        public int remain_mp_ratio;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
