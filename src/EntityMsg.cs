namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 121000, apart from the other message id sets.
    /// </summary>
    public static class EntityMsg
    {
        public const int TryInterruptCyclone = 121000;
        public const int SwitchEntity = 121001;
        public const int UseItemSkill = 121002;
        public const int SkillStateEnd = 121003;
        public const int OnPlayerPickItem = 121004;
        public const int FastMoveSkillStateChange = 121005;
        public const int OnBuffActingBegin = 121006;
    }
}
