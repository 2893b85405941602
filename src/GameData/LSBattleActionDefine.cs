/*
 * Numbers the action types of the battle condition/action system. Every member has an explicit
 * value, and they run without gaps from 0 to 20. A new type should take 21, and reordering the
 * members renumbers none of them.
 */
namespace GameData
{
    /// <summary>
    /// Action types of the battle condition/action system.
    /// </summary>
    public enum LSBattleActionDefine
    {
        ChangeBaseAttribute = 0,
        Stun = 1,
        Halt = 2,
        Sleep = 3,
        Steady = 4,
        God = 5,
        ChangeSkillCd = 6,
        RemoveBuff = 7,
        RemoveTriggerBuff = 8,
        SkillDamageAbility = 9,
        UseSkill = 10,
        AddBuffToSelf = 11,
        AddAura = 12,
        MakeScale = 13,
        SetBTBehavior = 14,
        ChangeAttribute = 15,
        SetBTParamId = 16,
        AddBuffToDamageSource = 17,
        ClearBuffType = 18,
        ForbidEscape = 19,
        Grounded = 20,
    }
}
