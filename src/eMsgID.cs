namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 118000, apart from the other message id sets.
    /// </summary>
    public static class eMsgID
    {
        public const int eMsg_GS_NTF_Moba_FIGHT_START = 118000;
        public const int eMsg_GS_NTF_Moba_FIGHT_OVER = 118001;
        /// <summary>
        /// A hero died (hero, killer), registered by LSMobaPlayerReviveLogic: LSPlayerBehavior.cs:153 sends
        /// it as DgMsgID.LSHeroDead.
        /// </summary>
        public const int eMsg_FUNC_GAMEPLAY_ENTITY_DIED = (int)DgMsgID.LSHeroDead;
    }
}
