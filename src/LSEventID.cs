namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 139000, apart from the other message id sets.
    /// </summary>
    public static class LSEventID
    {
        public const int eEntityEvent_AutoAimSucNotify = 139000;
        /// <summary>The landing the transform sends to the main state (MsgID.MSG_COLLIDE_GROUND).</summary>
        public const int eEntityEvent_OnCheckCollisionSucNotify = MsgID.MSG_COLLIDE_GROUND;
        /// <summary>A hit landed, as the damage justicer sends it to a missile or launcher (eLSEngine.LSSCE_EntityHitSuc).</summary>
        public const int eEntityEvent_OnAttackSucNotify = (int)GameData.eLSEngine.LSSCE_EntityHitSuc;
        public const int eEntityEvent_OnHitSucNotify = (int)GameData.eLSEngine.LSSCE_EntityHitSucVandalize;
        public const int eEntityEvent_LaunchNoPhysicalTranslateFinished = 139004;
    }
}
