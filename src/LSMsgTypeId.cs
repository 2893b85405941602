namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 149000, apart from the other message id sets.
    /// </summary>
    public static class LSMsgTypeId
    {
        public const int ShowLSSkillPressKeys = 149000;
    }
}
