/*
 * Protobuf-net record of one player's 3v3 match stats: towers broken, deaths, kills, super kills,
 * a fight score and friend status, on fields 1 to 8. is_mvp is an int, not a bool, so it can hold
 * values other than 0 and 1.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Moba 3v3 part of a battle record.
    /// </summary>
    [ProtoContract]
    public class Moba3v3Log : IExtensible
    {
        [ProtoMember(1)]
        public int break_towers;
        [ProtoMember(2)]
        public int dead_count;
        [ProtoMember(3)]
        public int is_mvp;
        [ProtoMember(4)]
        public int kill_count;
        [ProtoMember(5)]
        public long player_id;
        [ProtoMember(6)]
        public int super_kill_times;
        [ProtoMember(7)]
        public int fight_score;
        [ProtoMember(8)]
        public int friend_status;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
