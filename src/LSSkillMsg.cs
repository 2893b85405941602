namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 151000, apart from the other message id sets.
    /// </summary>
    public static class LSSkillMsg
    {
        public const int LSSkillMsg_EnableCombieAttack = 151000;
    }
}
