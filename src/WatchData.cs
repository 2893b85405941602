/*
 * Keys for watched session statistics: start frame, lag totals and counts, frame loss, minimum,
 * maximum, average and median ping for frame, battle, social and logic links, FPS figures, relay
 * and room identifiers, copy id and prediction.
 */
namespace BattleLogic
{
    public enum WatchData
    {
        /// <summary>
        /// Members run from 0 up to Predict at 29, so thirty keys in all.
        /// </summary>
        StartFrame,
        NetLagTotalTime,
        NetLagCount,
        LogicLagTotalTime,
        LogicLagCount,
        FrameLostRate,
        FrameMinPing,
        FrameMaxPing,
        FrameAvgPing,
        FrameMedianPing,
        BattleMinPing,
        BattleMaxPing,
        BattleAvgPing,
        BattleMedianPing,
        SocialMinPing,
        SocialMaxPing,
        SocialAvgPing,
        SocialMedianPing,
        LogicMinPing,
        LogicMaxPing,
        LogicAvgPing,
        LogicMedianPing,
        MinFPS,
        MaxFPS,
        AvgFPS,
        MedianFPS,
        RelayIp,
        RoomId,
        CopyId,
        Predict,
    }
}
