namespace GameData
{
    /// <summary>
    /// Which attribute an attack uses up, as the damage-count argument of
    /// LSAttribute.MakeAttackData: an HP attack is 0, so its hit count is the attack power's own.
    /// </summary>
    public static class AttributeUsage
    {
        public const int AU_HP = 0;
    }
}
