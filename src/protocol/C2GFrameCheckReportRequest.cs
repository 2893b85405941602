using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Client to battle server: checksum of a logic frame.
    /// </summary>
    [ProtoContract]
    public class C2GFrameCheckReportRequest : IExtensible
    {
        [ProtoMember(1)]
        public int frame_no;
        [ProtoMember(2)]
        public string check_data;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
