namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 153000, apart from the other message id sets.
    /// </summary>
    public static class MasterMsgDefine
    {
        public const int C_ENTITY_SKILLEXE_SUCCEED_STATE = 153000;
        public const int C_ENTITY_BOXING_COMBO_OVERTIME = 153001;
    }
}
