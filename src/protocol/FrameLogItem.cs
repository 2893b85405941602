/*
 * Protobuf-net message holding network and frame-rate statistics for one battle: lag counts and
 * seconds for two lag kinds, a drop rate, and min, max, average and middle values for four ping
 * kinds and for fps, then a relay ip, room id and copy id. C2SFrameLogRequest sends one of these.
 * Each group repeats the min/max/avg/mid pattern on consecutive field numbers, so a new metric
 * must take fresh numbers after 28.
 */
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
        [ProtoMember(1)]
        public int net_lag_count;
        [ProtoMember(2)]
        public int net_lag_second;
        [ProtoMember(3)]
        public int per_lag_count;
        [ProtoMember(4)]
        public int per_lag_second;
        [ProtoMember(5)]
        public int net_drop_rate;
        [ProtoMember(6)]
        public int min_frame_ping;
        [ProtoMember(7)]
        public int max_frame_ping;
        [ProtoMember(8)]
        public int avg_frame_ping;
        /// <summary>
        /// Middle values sit beside averages in each group; this type only carries them and
        /// computes none itself.
        /// </summary>
        [ProtoMember(9)]
        public int mid_frame_ping;
        [ProtoMember(10)]
        public int min_battle_ping;
        [ProtoMember(11)]
        public int max_battle_ping;
        [ProtoMember(12)]
        public int avg_battle_ping;
        [ProtoMember(13)]
        public int mid_battle_ping;
        [ProtoMember(14)]
        public int min_social_ping;
        [ProtoMember(15)]
        public int max_social_ping;
        [ProtoMember(16)]
        public int avg_social_ping;
        [ProtoMember(17)]
        public int mid_social_ping;
        [ProtoMember(18)]
        public int min_logic_ping;
        [ProtoMember(19)]
        public int max_logic_ping;
        [ProtoMember(20)]
        public int avg_logic_ping;
        [ProtoMember(21)]
        public int mid_logic_ping;
        [ProtoMember(22)]
        public int min_fps;
        [ProtoMember(23)]
        public int max_fps;
        [ProtoMember(24)]
        public int avg_fps;
        [ProtoMember(25)]
        public int mid_fps;
        [ProtoMember(26)]
        public string relay_ip;
        /// <summary>
        /// Unsigned 64-bit; relay_ip above is plain text.
        /// </summary>
        [ProtoMember(27)]
        public ulong room_id;
        [ProtoMember(28)]
        public int copy_id;

        private IExtension __pbn__extensionData;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);
        }
    }
}
