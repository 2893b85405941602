/*
 * Protobuf contract for one player's PvP result inside PVPInfoLog.pvp_player_info; player_id is
 * matched against the seed's player_guid to find that player's camp.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A player's part of a pvp record.
    /// </summary>
    [ProtoContract]
    public class PVPPlayerInfoLog : IExtensible
    {
        [ProtoMember(1)]
        public long player_id;
        /// <summary>
        /// WinningCamp counts only the value 1 as a win and passes over any other value.
        /// </summary>
        [ProtoMember(2)]
        public int is_win;
        [ProtoMember(3)]
        public int max_be_combo_time;
        [ProtoMember(4)]
        public List<PVPBuddyInfoLog> buddy_info = new List<PVPBuddyInfoLog>();

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
