namespace GameData
{
    /// <summary>
    /// Damage kind of a skill hit.
    /// </summary>
    public enum eSkillDamageType
    {
        PHYSICS = 0,
        MAGIC = 1,
        CENTERHEART_SKILL = 2,
        MAGICWEAPON = 3,
    }
}
