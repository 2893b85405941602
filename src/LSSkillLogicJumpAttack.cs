/*
 * Drives a jump-attack skill. On begin it clears air stay and vertical speed, then plays the
 * acting for the current attack step. When the entity lands, an ELM_OnGround message stops its
 * motion, plays the landing act from the entity's Jump acting and frees running and attacking. The
 * skill moves to the ESS_SkillTransform brother state if the first act cannot play or when one
 * specific landing clip ends. OnSkillEnd resets the wait-next-act ability data and restores
 * default gravity.
 */
using libLockstep;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSSkillLogicJumpAttack : LSSkillLogicBase
    {
        public LSSkillLogicJumpAttack() { }
        public LSSkillLogicJumpAttack(LSGame game, LSEntity entity)
            : base(game, entity)
        {
            // The parameterless constructor skips this registration, so only instances built with
            // a game and entity react to landing.
            RegisterMsg((int)LSEntityEventMsgType.ELM_OnGround, OnPlayerOnGround);
        }

        public override void OnSkillBegin(object[] parameter)
        {
            base.OnSkillBegin(parameter);
            // Air stay and vertical speed are cleared before the act starts, so the jump begins
            // from a known vertical state rather than the previous motion.
            Parent.Transform.SetAirStay(false, false);
            Parent.Transform.SetVelY(0);
            if (SkillLogicComponent.baseSkill == null)
                return;
            // nAttackStep selects the entry in SkillActingList, so the act played follows the
            // current combo step.
            GameData.XplActTemplate.StructActTemplate kAct = SkillLogicComponent.baseSkill.SkillActingList[SkillLogicComponent.nAttackStep];
            // If the act cannot be played, the skill hands over to ESS_SkillTransform at once.
            if (!Parent.Behavior.PlayAct(kAct, true, SkillLogicComponent.SkillId,false))
                GotoBrotherState(GameData.LSEntityStateType.ESS_SkillTransform);

        }
        public override void OnSkillEnd()
        {
            AbilityData_WaitNextAct kData = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();
            // Clears the entity's wait-next-act data so a pending follow-up act does not carry
            // past this skill.
            kData.Reset();
            base.OnSkillEnd();
            Parent.Transform.SetGravity(LSDefine.GravityDef);
            Parent.Transform.SetAirStay(false, false);
        }

        public void OnPlayerOnGround()
        {
            // Effects bound to the airborne animation are cleared before the landing act replaces
            // it.
            Parent.Model.ClearWhileAniEndEffect(Parent.BehaviorData.CurActing.CurAnimationName);
            Parent.Transform.Vel = LSVector.Zero;
            // "Act5" is looked up inside the entity's "Jump" acting, not in the skill's own acting
            // list.
            PlayAct("Act5");
            // With run and attack freed, movement or attack input can cut the landing recovery
            // short.
            SkillLogicComponent.IsRunFree = true;
            SkillLogicComponent.IsAckFree = true;
        }

        void PlayAct(string strAct)
        {
            GameData.XplActTemplate.StructActTemplate kJumpAct = Parent.BehaviorData.GetActiveActing("Jump");
            Parent.Behavior.PlayActiveActingAnim(strAct, kJumpAct);
        }
        public override void OnActingNormalEnd(string ActingName)
        {
            LSSkillLogicComponent kComp = SkillLogicComponent;
            // The test uses the model's animation name, not the ActingName argument, so other acts
            // ending here do nothing.
            if (Parent.BehaviorData.ModelAniName == "tiaoyue_01_05")
            {
                GotoBrotherState(GameData.LSEntityStateType.ESS_SkillTransform);
            }
        }

        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSSkillLogicJumpAttack)
            {
                var o = other as LSSkillLogicJumpAttack;
            }

            // This class has no fields of its own, so copying is left to the base and custom
            // overwrite.
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
