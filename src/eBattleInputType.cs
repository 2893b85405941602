namespace BattleLogic
{
    /// <summary>
    /// Codes of the player's battle inputs as DataRecordManager counts them per hero. 0 is an
    /// input that is not counted; the two hero switches are 9 and 10.
    /// </summary>
    public enum eBattleInputType
    {
        None = 0,
        Attack = 1,
        SkillQ = 2,
        SkillW = 3,
        SkillE = 4,
        SkillR = 5,
        Dodge = 6,
        UniqueSkill = 7,
        Jump = 8,
        SwitchHero1 = 9,
        SwitchHero2 = 10,
    }
}
