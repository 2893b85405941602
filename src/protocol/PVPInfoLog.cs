/*
 * Protobuf contract for the PvP part of a battle record, holding a list of per-player entries;
 * BattleServer.WinningCamp takes the camp of the first entry whose is_win is 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Pvp part of a battle record.
    /// </summary>
    [ProtoContract]
    public class PVPInfoLog : IExtensible
    {


        [ProtoMember(1)]
        public List<PVPPlayerInfoLog> pvp_player_info = new List<PVPPlayerInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
