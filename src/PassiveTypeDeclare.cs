/*
 * Two factories that turn table strings into passive-skill parts: one builds trigger conditions
 * for a PassiveTriggerConditionGroup, the other builds effects.
 */
using System;

namespace BattleLogic
{
    public static class PassiveSkillConditionFactory
    {
        public static IPCondition CreateTriggerCondition( PassiveTriggerConditionGroup parent, string conditionType, string conditionPara, LSEntity entity)
        {
            // The type string must be a decimal number, because int.Parse throws on null or
            // non-numeric text. A number with no matching case returns null, which the group
            // skips.
            PassiveTriggerType type = (PassiveTriggerType)int.Parse(conditionType);
            switch (type)
            {
                case PassiveTriggerType.DamageTri:
                    return new  DamageTriCondition(parent,entity,conditionPara);
                case PassiveTriggerType.SkillTri:
                  return new SkillTriCondition(parent, entity, conditionPara);
                case PassiveTriggerType.TimeTri:
                  return new TimeTriCondition(parent, entity, conditionPara);
                case PassiveTriggerType.StateTri:
                  return new StateTriCondition(parent, entity, conditionPara);
                case PassiveTriggerType.AttributeTri:
                  return new AttributeTriCondition(parent, entity, conditionPara);
                default:
                    return null;
            }
        }
    }

    public static class PassiveSkillEffectFactory
    {
        public static IPEffect CreatePassiveSkillEffect(string effectType, string effectParams,LSEntity entity)
        {
            // Parses the type the same way as the condition factory; effects receive only the
            // entity and their parameter string, not a group.
            PassiveSkillEffectType type = (PassiveSkillEffectType)int.Parse(effectType);
            switch (type)
            {
                case PassiveSkillEffectType.Missile:
                    return new MissileEffect(entity,effectParams);
                case PassiveSkillEffectType.Buff:
                    return new PassiveBuffEffect(entity,effectParams);
                case PassiveSkillEffectType.Attribute:
                    return new AttributeEffect(entity, effectParams);
                case PassiveSkillEffectType.SkillEffect:
                    return new SkillEffect(entity, effectParams);
                default:
                    return null;
            }
        }

    }
}
