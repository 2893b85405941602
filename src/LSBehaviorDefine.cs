using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The behaviour states that copy logic sends a player to: standing idle, and the win pose.
    /// </summary>
    public static class LSBehaviorDefine
    {
        public const LSEntityStateType BHVS_IDLE = LSEntityStateType.Idle;
        public const LSEntityStateType BHVS_WIN = LSEntityStateType.SST_SHOW_WIN;
    }
}
