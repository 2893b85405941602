namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 139000, apart from the other message id sets.
    /// </summary>
    public static class LSEventID
    {
        /// <summary>
        /// An auto-aiming launcher reached something, so its aim is done: LSCollisionManager.cs:217 sends
        /// it as eMecanimEvent.StopMissileAutoAim, LSMissileLauncherState_AutoAim registers it by this
        /// name.
        /// </summary>
        public const int eEntityEvent_AutoAimSucNotify = eMecanimEvent.StopMissileAutoAim;
        /// <summary>
        /// A launcher landed (LSMissileLauncherState_Flying, _GroundBounce): the landing LSTransform sends
        /// as MsgID.MSG_COLLIDE_GROUND.
        /// </summary>
        public const int eEntityEvent_OnCheckCollisionSucNotify = MsgID.MSG_COLLIDE_GROUND;
        /// <summary>
        /// A launcher's attack hit (LSHitContext): the launcher states register it where the missile states
        /// register LSSCE_EntityHitSuc (144); LSDamageJusticer sends it to the attack's owner as
        /// CMD_HIT_SUCCESS.
        /// </summary>
        public const int eEntityEvent_OnAttackSucNotify = (int)GameData.eLSEngine.LSSCE_EntityHitSuc;
        /// <summary>
        /// The second hit message of a launcher: the launcher states register it with the first, as the
        /// missile states register 145 (LSSCE_EntityHitSucVandalize) with 144.
        /// </summary>
        public const int eEntityEvent_OnHitSucNotify = (int)GameData.eLSEngine.LSSCE_EntityHitSucVandalize;
        public const int eEntityEvent_LaunchNoPhysicalTranslateFinished = 139004;
    }
}
