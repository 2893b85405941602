using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A buff given on entering a scene, by kind.
    /// </summary>
    [ProtoContract]
    public class BuffItem : IExtensible
    {
        [ProtoMember(1)]
        public int type;
        [ProtoMember(2)]
        public int buff;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
