using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to game server: the player passed a stage.
    /// </summary>
    [ProtoContract]
    public class C2GPassStageRequest : IExtensible
    {
        [ProtoMember(1)]
        public int stage_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
