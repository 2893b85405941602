namespace BattleLogic
{
    /// <summary>
    /// State ids of entities outside the character state set (vehicles, jump points). They start at
    /// 1000 so they never meet an LSEntityStateType id.
    /// </summary>
    public enum CommonEntityState
    {
        Vehicle_Enter = 1000,
        Vehicle_Run,
        Vehicle_Leave,
        /// <summary>An open jump point (door), which a hero can go through.</summary>
        JumpPoint_Open,
    }
}
