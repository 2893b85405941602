namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 134000, apart from the other message id sets.
    /// </summary>
    public static class LSEntityEventMsgType
    {
        public const int ELM_EntityChargeStageChange = 134000;
        public const int ELM_BeAttack = 134001;
        public const int ELM_FunctionSummonedDead = 134002;
        public const int ELM_OnGround = 134003;
    }
}
