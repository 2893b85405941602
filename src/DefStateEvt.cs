namespace BattleLogic
{
    /// <summary>
    /// Events sent to an entity's main state by its behaviour tree, registered and sent on the
    /// message pipes. Numbers from 185000, apart from the other message id sets.
    /// </summary>
    public enum DefStateEvt
    {
        EvDizzyAction = 185000,
    }
}
