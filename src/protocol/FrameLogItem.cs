using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// One entry of a frame log.
    /// </summary>
    [ProtoContract]
    public class FrameLogItem : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
