namespace GameData
{
    /// <summary>
    /// How an attack moves its targets, as the last argument of LSAttribute.MakeAttackData (the
    /// forbid-escape time): the default moves nothing and forbids no escape, 0.
    /// </summary>
    public static class SkillPosChange
    {
        public const int SPC_Default = 0;
    }
}
