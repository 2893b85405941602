namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 126000, apart from the other message id sets.
    /// </summary>
    public static class GameMsg
    {
        /// <summary>
        /// The current hero changed (update UI, hero): LSSwitchBrother.cs:416/806 send it by this name,
        /// LSMatchFightRecord registers it as DgMsgID.DgMsgID_BUDDYSWITCH.
        /// </summary>
        public const int GameMsg_OnSwitchBrother = (int)DgMsgID.DgMsgID_BUDDYSWITCH;
    }
}
