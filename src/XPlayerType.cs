namespace BattleLogic
{
    /// <summary>
    /// Player effects that hold their own animation speed-factor key in LSModel: the flash skill
    /// freezes the pose under key 13, which no other factor uses.
    /// </summary>
    public enum XPlayerType
    {
        Player_Flash = 13,
    }
}
