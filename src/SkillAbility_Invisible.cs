/*
 * Applies invisibility requested by skill frames. Each Update reads one-shot flags from the
 * entity's AbilityData_Invisible: a start hides the entity and forces invulnerability on, and a
 * clear shows it again and turns invulnerability off. A separate skill-end flag restores
 * visibility only when the current frame config has the OnSkillEnd invisible type. Each flag is
 * cleared as it is handled, so every request acts once.
 */
using GameData;
using libLockstep;
using DeepCopy;
using GFramework;
namespace BattleLogic
{
    [Snapshot]
    public class SkillAbility_Invisible : LSSkillAbility
    {
        AbilityData_Invisible _invisibleData;
        AbilityData_Invisible invisibleData
        {
            get { return _invisibleData ?? (_invisibleData = Parent.GetSkillAbilityData<AbilityData_Invisible>()); }
        }

        public override void Update()
        {
            // A start request without frame config stays pending, since IsToStart is cleared only
            // inside this branch.
            if (invisibleData.IsToStart && invisibleData.invisibleData != null)
            {
                invisibleData.IsToStart = false;
                Parent.SetRender(false);
                Parent.GodComp.ForceSetGod(true);
            }

            // When start and clear are both set in one frame they run in this order, so the entity
            // ends visible and not invulnerable.
            if (invisibleData.IsToClear)
            {
                invisibleData.IsToClear = false;
                Parent.SetRender(true);
                Parent.GodComp.ForceSetGod(false);
            }

            //技能结束时中断的消隐效果
            if (invisibleData.IsToDoOnSkillEnd)
            {
                invisibleData.IsToDoOnSkillEnd = false;
                if (invisibleData.invisibleData != null && invisibleData.invisibleData.m_nInvisibleType == (int)FrameInvisible.InvisibleType.OnSkillEnd)
                {
                    // Pending start and clear requests are dropped too, so a stale start cannot
                    // hide the entity again after the skill ends.
                    invisibleData.IsToClear = false;
                    invisibleData.IsToStart = false;
                    Parent.SetRender(true);
                    Parent.GodComp.ForceSetGod(false);
                }
            }
        }

        public override void Overwrite(LSSkillAbility other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;

            if (other is SkillAbility_Invisible)
            {
                var o = other as SkillAbility_Invisible;
                if (o._invisibleData == null)
                {
                    _invisibleData = null;
                }
                else
                {
                    if (_invisibleData == null)
                        _invisibleData = new AbilityData_Invisible();
                    _invisibleData.Overwrite(o._invisibleData);
                }
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
