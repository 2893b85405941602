using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to dynamic server: frame timing log of the battle.
    /// </summary>
    [ProtoContract]
    public class C2SFrameLogRequest : IExtensible
    {
        [ProtoMember(1)]
        public FrameLogItem frame_log;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
