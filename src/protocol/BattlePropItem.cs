using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One attribute value of a hero (attribute id and value).
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class BattlePropItem : IExtensible
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public double value;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
