namespace BattleLogic
{
    /// <summary>
    /// Named raw inputs of a key command (Command.input).
    /// </summary>
    public enum eCommandInput : ushort
    {
        /// <summary>Defend, which is also the pick-up key: the raw F key.</summary>
        Defend = (ushort)EntityActorPlayerEvent.KEY_F,
    }
}
