namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 128000, apart from the other message id sets.
    /// </summary>
    public static class HitEvent
    {
        /// <summary>
        /// A combo ended: LSScoreParam.cs:138 sends the bare 94 to the hero, LSComboCollectEnergyComp
        /// registers it by this name.
        /// </summary>
        public const int COMBO_END = 94;
        /// <summary>
        /// The attacker's combo count rose (count): LSDamageJusticer.cs:827 sends it to the attacker as
        /// LSEntityMessage.CMD_SHOW_COMBO, LSComboCollectEnergyComp registers it by this name.
        /// </summary>
        public const int CLMessage_Message_UpHitTimes = LSEntityMessage.CMD_SHOW_COMBO;
        public const int GUARD_BREAK = 128002;
        public const int PLAYER_CHANGE_ENERGY = 128003;
        public const int PLAYER_SKILL_NORMAL_USE = 128004;
    }
}
