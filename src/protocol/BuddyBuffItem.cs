/*
 * Protobuf-net message for one buff entry of a hero: buff id, layer and time as fields 1 to 3;
 * BuddySeedData holds a list of these.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A buff a hero carries into the battle.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BuddyBuffItem : IExtensible
    {
        [ProtoMember(1)]
        public int buffid;
        [ProtoMember(2)]
        public int layer;
        [ProtoMember(3)]
        public int time;

        /// <summary>
        /// Holds unknown wire fields so they are written back on re-serialization.
        /// </summary>
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
