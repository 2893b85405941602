namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 159000, apart from the other message id sets.
    /// </summary>
    public static class MsgID
    {
        public const int ShowPickupTips = 159000;
        public const int SetClickNextShow = 159001;
        public const int RefreshPickupHudByDelay = 159002;
        public const int RefreshItemToUI = 159003;
        public const int RefreshCopyEquip = 159004;
        public const int MSG_COLLIDE_GROUND = 159005;
        /// <summary>The portal synchronizer waits for a hero's passage through a door under this name.</summary>
        public const int PlayerOnProtal = MSG.MSG_CHANGE_SCENE_ENABLE;
        public const int PlayerEntityDead = 159007;
        public const int ReviveEnd = 159008;
        public const int ReviveFail = 159009;
        public const int ReviveSucess = 159010;
        public const int TeamActiveRevive = 159011;
        public const int TeamReviveGiveUp = 159012;
        public const int MSG_COLLIDE_OBSTACLE = 159013;
        public const int MSG_ENTER_FLOATING_STATE = 159014;
    }
}
