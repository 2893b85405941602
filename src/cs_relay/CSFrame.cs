using System;
using ProtoBuf;

namespace cs_relay
{
    /// <summary>
    /// A frame of the relay server's lockstep stream (client to server). The battle only prints and
    /// serialises it, so it carries no fields the code reads.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class CSFrame : IExtensible
    {
        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
