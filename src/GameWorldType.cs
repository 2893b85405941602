namespace BattleLogic
{
    /// <summary>
    /// Kind of world a game runs. A plain LSGame reports Unknown; a game that knows its kind
    /// overrides LSGame.GameWorldType.
    /// </summary>
    public enum GameWorldType
    {
        Unknown = 0,
    }
}
