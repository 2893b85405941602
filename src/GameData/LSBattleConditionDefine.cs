/*
 * Numbers the condition types of the same system. The values are explicit and run without gaps
 * from 0 to 14, so a new type takes 15 and moving members changes no number.
 */
namespace GameData
{
    /// <summary>
    /// Condition types of the battle condition/action system.
    /// </summary>
    public enum LSBattleConditionDefine
    {
        Normal = 0,
        Always = 1,
        OnEntityBeHit = 2,
        OnEntityBeHit_BasedOnAttack = 3,
        OnEntityAddBuff = 4,
        OnEntityRemoveBuff = 5,
        AbilityStateChange = 6,
        CurrentHpChange = 7,
        EntityIsDead = 8,
        OnEntityBeAttacked = 9,
        LSBattleCondition_IntervalTime = 10,
        OnTriggerBuffEnter = 11,
        OnTriggerBuffExit = 12,
        OnBuffEnd = 13,
        OnBehit_SourceExistBuffType = 14,
    }
}
