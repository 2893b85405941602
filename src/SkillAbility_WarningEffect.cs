/*
 * Shows and removes a warning effect for the entity on request. Update checks one-shot flags in
 * the entity's AbilityData_WarningEffect. A start asks the game's WarningEffectManager to activate
 * the frame's effect and stores the returned handle; a clear destroys the stored effect. Each flag
 * is cleared as it is handled.
 */
using GameData;
using libLockstep;
using DeepCopy;
using GFramework;
namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_WarningEffect : LSSkillAbility
    {
        AbilityData_WarningEffect m_abilityData_WarningEffect;
        AbilityData_WarningEffect abilityData_WarningEffect
        {
            get { return m_abilityData_WarningEffect ?? (m_abilityData_WarningEffect = Parent.GetSkillAbilityData<AbilityData_WarningEffect>()); }
        }

        public override void Update()
        {
            // A start waits until frameWarningEffect is set, but a clear runs even if nothing was
            // started.
            if (abilityData_WarningEffect.IsToStart && abilityData_WarningEffect.frameWarningEffect != null)
            {
                abilityData_WarningEffect.IsToStart = false;
                abilityData_WarningEffect.WarningEffect = game.WarningEffectManager.ActiveEffect(abilityData_WarningEffect.frameWarningEffect, Parent,null);
            }

            if (abilityData_WarningEffect.IsToClear)
            {
                abilityData_WarningEffect.IsToClear = false;

                if (game.WarningEffectManager != null)
                {
                    // The handle is read again from Parent's ability data rather than through the
                    // cached property.
                    game.WarningEffectManager.DestoryEffect(Parent.GetSkillAbilityData<AbilityData_WarningEffect>().WarningEffect);
                }
            }
        }

        public override void Overwrite(LSSkillAbility other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;

            if (other is SkillAbility_WarningEffect)
            {
                var o = other as SkillAbility_WarningEffect;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
