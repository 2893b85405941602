namespace BattleLogic
{
    /// <summary>
    /// Main entity state ids as ints: a hero whose time ran out is declared dead.
    /// </summary>
    public static class EntityStateMainSub
    {
        public const int SemiDead = (int)GameData.LSEntityStateType.DeclareDead_Die;
    }
}
