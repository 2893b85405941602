/*
 * Declares which entity state types a pit entity can be in. The children are created through
 * LSEntityStateFactory with this state as parent and registered before base.OnStateInit. The Idle
 * switch follows that initialisation. The class has no fields of its own, so Overwrite only wraps
 * the base copy and Overwrite_Custom in the HasOverwrite guard.
 */
using GameData;
using DeepCopy;
using GFramework;

namespace BattleLogic
{
    /// <summary>
    /// Main state for a pit entity: idle, hit, warp-skill, death and enter/exit sub-states,
    /// starting in Idle.
    /// </summary>
    [Snapshot]
    public class LSPitMainState : LSEntityMainState
    {
        #region constructor
        public LSPitMainState() : base()
        {
        }

        public LSPitMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
           : base(game, stateid, parent, baseAction)
        {
        }

        /// <summary>
        /// WarpMove and the DestWarp skill variants are the pit's only movement states, and there
        /// are no be-hit reaction children to switch to.
        /// </summary>
        protected override void OnStateInit()
        {
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Idle, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Wakeup, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.Forced_Idle, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarpSkill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarp_Skill_MoveTo, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.WarpMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarpMove_Skill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarp_Skill_Duration, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DestWarp_Skill, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BossDead, this));
            // Heroes stepping in and out (LSPitBehavior.OnPitBeEnterEntity, OnPitBeExitEntity).
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.PitChange, this));
            // SetSubState comes after this call, so Idle is picked from the fully registered set
            // of children.
            base.OnStateInit();

            //初始状态
            SetSubState((int)LSEntityStateType.Idle);
        }
        #endregion


        #region copy and clone
        /// <summary>
        /// Returns before copying anything when HasOverwrite reports this object.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if(LSBase.HasOverwrite(this)) return;
            if(other is LSPitMainState)
            {
                LSPitMainState o = other as LSPitMainState;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
        #endregion
    }
}
