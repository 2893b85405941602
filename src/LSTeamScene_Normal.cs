/*
 * Play sub-state of a team copy scene, entered from LSTeamScene_Ready. It inherits the PVM play
 * behaviour from LSPVMScene_Normal and adds only the robot AI switch on begin and its own
 * overwrite step.
 */
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 组队副本场景：进行中
    /// </summary>
    public class LSTeamScene_Normal : LSPVMScene_Normal
    {
        public LSTeamScene_Normal(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // Turns robot AI on through LSDelegate_Team after the base begin logic has run.
            // Nothing happens when the callback is unset.
            if ((game.GameDelegate as LSDelegate_Team).OnEnableRobotAI != null)
            {
                (game.GameDelegate as LSDelegate_Team).OnEnableRobotAI(true);
            }

        }

        protected override void OnStateEnd()
        {

            base.OnStateEnd();

        }


        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            // Returns early when LSBase.HasOverwrite reports this state, which skips the base and
            // custom overwrite steps.
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSTeamScene_Normal)
            {
                LSTeamScene_Normal o = other as LSTeamScene_Normal;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
