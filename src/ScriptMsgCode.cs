namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 164000, apart from the other message id sets.
    /// </summary>
    public static class ScriptMsgCode
    {
        public const int SwitchNextAction = 164000;
        /// <summary>
        /// A script's wait for its next action: the locomotion state sends the finished wait's code
        /// and LSAIScript hears it as LocomotionMsgCode.SkillEnd, so both are one id.
        /// </summary>
        public const int NewAction = LocomotionMsgCode.SkillEnd;
    }
}
