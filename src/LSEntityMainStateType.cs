namespace BattleLogic
{
    /// <summary>
    /// Main entity state a hero returns to after an entrance; the LSEntityStateType id of idle.
    /// </summary>
    public enum LSEntityMainStateType
    {
        Normal = (int)GameData.LSEntityStateType.Idle,
    }
}
