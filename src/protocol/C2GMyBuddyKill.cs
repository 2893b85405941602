using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to battle server: the player's hero killed an enemy.
    /// </summary>
    [ProtoContract]
    public class C2GMyBuddyKill : IExtensible
    {
        [ProtoMember(1)]
        public long my_buddy_guid;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
