namespace BattleLogic
{
    /// <summary>
    /// States of a missile launcher, as the launcher main state registers them: most carry their LSEntityStateType ids; ElasticJump,
    /// PlayPhysics and SearchTargetAfterElasticJump (1100-1102) are the parasitic, Tianshu and Zhanglingjian states.
    /// </summary>
    public enum LSMissileStateID
    {
        eLSMissileLauncherState_Idle = (int)GameData.LSEntityStateType.MissileLauncherEveryState,
        eLSMissileLauncherState_PhysicalMove = (int)GameData.LSEntityStateType.MissileLauncherMove,
        eLSMissileLauncherState_AutoAim = (int)GameData.LSEntityStateType.MissileLauncherPursue,
        eLSMissileLauncherState_Bounding = (int)GameData.LSEntityStateType.MissileLauncherMoveIn,
        eLSMissileLauncherState_GroundBounce = (int)GameData.LSEntityStateType.MissileLauncherMoveOut,
        eLSMissileLauncherState_Laying = (int)GameData.LSEntityStateType.MissileLauncherLaunch,
        eLSMissileLauncherState_DestroyToAim = (int)GameData.LSEntityStateType.MissileLauncherEscape,
        eLSMissileLauncherState_ElasticJump = 1100,
        eLSMissileLauncherState_PlayPhysics = 1101,
        eLSMissileLauncherState_SearchTargetAfterElasticJump = 1102,
    }
}
