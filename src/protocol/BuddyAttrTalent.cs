/*
 * Protobuf-net message carrying a hero's talent ids as one repeated int field, marked Serializable
 * like the BuddySeedData type that embeds it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// The talents of a hero.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BuddyAttrTalent : IExtensible
    {
        [ProtoMember(1)]
        public List<int> talentids = new List<int>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
