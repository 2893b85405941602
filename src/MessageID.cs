namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 154000, apart from the other message id sets.
    /// </summary>
    public static class MessageID
    {
        public const int ON_ATTACK_SUC = 154000;
        public const int ON_SOMEBODY_DIE = 154001;
        /// <summary>
        /// The entity was knocked down and lies: LSEntityStateBeAttack_Lay.cs:99 sends it as
        /// EntityMessage.EntityCommand_DoLay, the AI registers it by this name.
        /// </summary>
        public const int ON_BEATTACK_LAY = (int)EntityMessage.EntityCommand_DoLay;
        public const int ON_LOCK_TARGET = 154003;
        public const int ON_AI_ENABLE = 154004;
        public const int ON_AI_DISABLE = 154005;
        public const int ID_ENTITY_ENTER_RANGE = 154006;
        public const int ID_BROKEN_ITEM_TRIGGER_PUSH_MOVE_FINISH = 154007;
        public const int ID_BROKEN_ITEM_TRIGGER_PUSH_FINISH = 154008;
        public const int ID_BROKEN_ITEM_TRIGGER_PUSH_BUDDY_PAUSE_CHECK = 154009;
        public const int ID_BROKEN_ITEM_TRIGGER_PUSH_CLOSE = 154010;
    }
}
