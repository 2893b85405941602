namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 130000, apart from the other message id sets.
    /// </summary>
    public static class LocomotionMsgCode
    {
        public const int NewWalk = 130000;
        public const int NewSkill = 130001;
        public const int SkillEnd = 130002;
    }
}
