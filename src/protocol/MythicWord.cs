using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A copy word (affix) of a mythic battle.
    /// </summary>
    [ProtoContract]
    public class MythicWord : IExtensible
    {
        [ProtoMember(1)]
        public int word;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
