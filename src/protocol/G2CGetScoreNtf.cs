using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Game server to client: score of a player.
    /// </summary>
    [ProtoContract]
    public class G2CGetScoreNtf : IExtensible
    {
        [ProtoMember(1)]
        public int reserved;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
