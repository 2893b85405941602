namespace GameData
{
    /// <summary>
    /// 技能能力状态变化：holds on a tick when one of the owner's skill abilities
    /// (LSSkillAbilityComponent) is set to start or to be cleared. An owner without skill
    /// abilities never meets it.
    /// </summary>
    public class BattleCondition_AbilityStateChange : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            BattleLogic.LSSkillAbilityComponent abilities = entity.GetEntityComponentData<BattleLogic.LSSkillAbilityComponent>(BattleLogic.ComponentDataType.LSSkillAbilityComponent);
            if (abilities == null || abilities.SkillAbilityDataDic == null)
                return false;
            foreach (BattleLogic.LSSkillAbilityData ability in abilities.SkillAbilityDataDic.Values)
            {
                if (ability.IsToStart || ability.IsToClear)
                    return true;
            }
            return false;
        }
    }
}
