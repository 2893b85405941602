/*
 * Records one common action by name, with its count in times; BattleLog collects these under
 * battle_common_log, tag 2.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Common part of a battle record.
    /// </summary>
    [ProtoContract]
    public class BattleCommonLog : IExtensible
    {
        [ProtoMember(1)]
        public string common_action;
        [ProtoMember(2)]
        public int times;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
