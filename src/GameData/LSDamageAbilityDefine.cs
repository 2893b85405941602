namespace GameData
{
    /// <summary>
    /// Damage abilities a skill can grant (SkillAbilityActionParam.abilityDefine).
    /// </summary>
    public enum LSDamageAbilityDefine
    {
        LSDamageAbility_EnemyBuffDamageRatio = 0,
        LSDamageAbility_CriticalHit = 1,
    }
}
