/*
 * Builds a monster's top-level behavior state. When the state machine initialises it, it creates
 * one child per entity state type that a monster may enter, through LSEntityStateFactory, and
 * registers it. The children fall into groups: movement and direct-control states, skill states,
 * acting, be-hit reactions, stun, death, provoke and entrance. It then hands over to the base main
 * state. The class has no fields of its own, so Overwrite only guards and chains to the base copy
 * and the Overwrite_Custom hook. A type left out of this list has no child here to switch to.
 */
using System;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    //  怪物StateMain
    [Snapshot]
    public class LSMonsterEntityState : LSEntityMainState
    {
        #region constructor
        /// <summary>
        /// Takes no game, state id or parent; the two constructors below pass those on to
        /// LSEntityMainState.
        /// </summary>
        public LSMonsterEntityState() : base()
        {
        }

        public LSMonsterEntityState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// Same as the constructor above, but it also hands the owning LSBehavior to the base.
        /// </summary>
        public LSMonsterEntityState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        /// <summary>
        /// Every child is created with this state as its parent and added before base.OnStateInit
        /// runs, so all of them exist when the base initialisation starts.
        /// </summary>
        protected override void OnStateInit()
        {
            //Action
            //idle接move，嚣张接idle
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Idle, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Move, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.LSES_MOVE_TO, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.MoveSkill_Run, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Wander, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectSpellCastSkill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Wakeup, this));
            //霸体
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.ForceOff, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Rotate, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectJumpMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Forced_Idle, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFixed_Rotation, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFixed_Point, this));
            // Several types here come as a plain and a Direct pair (Follow and DirectFollow,
            // AssistFollow and DirectAssistFollow); both forms are registered, so either can be
            // switched to.
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Follow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFollow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFixedDis_Rotation, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFollow_Forward, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.ForwardAutoMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFixed_Position, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.AssistFollow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectAssistFollow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.AssistChase, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.AssistFly, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectFixedPos_Rotation, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectJumpTo, this));
            //Skill
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Skill, this));
            // SkillAutoMove, DirectSkill and SpellCastSkill are separate types from Skill and each
            // gets its own child.
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.SkillAutoMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DirectSkill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.SpellCastSkill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Follow_Skill_Direct, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Follow_RunCommand_Direct, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DragProvoke, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarpSkill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarp_Skill_MoveTo, this));
            // 表演: an acting LSBehavior.DoAction plays (a boss's taunt, Tiaoxin_01)
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.SkillAction, this));

            // 受击与死亡: BeHit plays a standing be-hit acting; Dead is where DoDead sends a killed monster
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeHit, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Dead, this));
            // 受击反应: the states a be-hit acting names (BeHitEntityActing.ParseEntityState: Throw, BackSpecial,
            // Lay, SmashDown, GroundBounce, ParrySuc, beHitActing; LayCommon and BounceCommon after a landing),
            // the land hits of NotHitFly / NotBeatOff monsters (LSBehavior.GetHitState), and where the reactions
            // go on to (BackSpecial to BeBlow, Lay to StandUp, Idle in the air and the Fall reaction to the
            // in-air state)
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeBlow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeThrow, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeHitSpecial, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeHitKneel, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeSmashDown, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.GroundBounce, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.ParrySuc, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BeHitActing, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY_AND_NOT_HIT_OFF, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Fall, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Behavior_InAir, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.StandUp, this));
            // 眩晕: DoDizzyAction (a stun) sends the monster here
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Dizzy, this));
            //特殊死亡
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.FreeBossDead, this));

            // Provoke is a separate type from DragProvoke, which is registered with the skill
            // states; the monster has children for both.
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Provoke, this));

            // 进出场
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.MonsterEntrance, this));

            // 嘲讽
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.ApproachTarget, this));

            // Runs only after every child above has been added.
            base.OnStateInit();
        }

        #endregion

        #region copy and clone
        /// <summary>
        /// The HasOverwrite check comes first, so when it reports this object nothing runs, not
        /// even the base copy.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSMonsterEntityState)
            {
                LSMonsterEntityState o = other as LSMonsterEntityState;
            }

            // Copies the inherited main-state data; Overwrite_Custom runs last, after every field
            // copy.
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion
    }
}
