namespace BattleLogic
{
    /// <summary>
    /// Actor types of a scenario action (ActorUnit.nActorType): which kind of entity the actor id
    /// names. NPCs are 3, as the scenario trigger records them; 1 and 2 follow the trigger's
    /// character and monster types.
    /// </summary>
    public enum UnitType
    {
        SkillUnitSelf = 1,
        SkillUnitMons = 2,
        SkillUnitNpc = 3,
        SkillUnitPit = 4,
        SkillUnitBroken = 5,
    }
}
