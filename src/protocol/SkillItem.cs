using System;
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A skill of a hero with its level and cool-down.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class SkillItem : IExtensible
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public int level;
        [ProtoMember(3)]
        public int cd;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
