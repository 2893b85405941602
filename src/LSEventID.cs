namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 139000, apart from the other message id sets.
    /// </summary>
    public static class LSEventID
    {
        public const int eEntityEvent_AutoAimSucNotify = 139000;
        public const int eEntityEvent_OnCheckCollisionSucNotify = 139001;
        public const int eEntityEvent_OnAttackSucNotify = 139002;
        public const int eEntityEvent_OnHitSucNotify = 139003;
        public const int eEntityEvent_LaunchNoPhysicalTranslateFinished = 139004;
    }
}
