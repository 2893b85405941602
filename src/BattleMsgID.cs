namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 101000, apart from the other message id sets.
    /// </summary>
    public static class BattleMsgID
    {
        public const int BATTLE_BASE_COMMAND_CHANGE_SKILL_BY_SORT = 101000;
        public const int BATTLE_BASE_COMMAND_SCALE_CHANGE = 101001;
        public const int BATTLE_MSG_INCREASE_BE_HIT_COUNT = 101002;
        public const int BM_TO_NEXT_STEP = 101003;
    }
}
