namespace BattleLogic
{
    /// <summary>
    /// Ids that an acting sends down its entity's message pipes at a frame event; each is the id
    /// under which the component or state handling that event registers.
    /// </summary>
    public static class ProcessID
    {
        public const int ScaleChange = BattleMsgID.BATTLE_BASE_COMMAND_SCALE_CHANGE;
        public const int CatchBegin = (int)DgMsgID.CatchBegain;
        public const int CatchRelease = (int)DgMsgID.CatchRelease;
        public const int ActingDamageTargetOnly = DGBehaviorEvent.DamageTargetOnly;
        public const int ChangeSkillBySortData = BattleMsgID.BATTLE_BASE_COMMAND_CHANGE_SKILL_BY_SORT;
        public const int KeepSlowdown = MsgType.KEEP_SLOW_ANIMATION;
    }
}
