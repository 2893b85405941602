/*
 * Entrance pose state. At init it caches the behaviour's "Ruchang" acting. On entry it plays that
 * acting, or goes straight to standing if there is none. When the acting ends normally, the entity
 * returns to standing and the game receives poseFinishAct with the player's GUID.
 */
using GameData;
using Debug = Debugger.Debug;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSEntityState_PoseActing : LSEntityState
    {
        XplActTemplate.StructActTemplate acting;
        public LSEntityState_PoseActing() : base()
        {
        }

        public LSEntityState_PoseActing(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null)
        {
        }

        override protected void OnStateInit()
        {
            base.OnStateInit();
            // Looked up once at init, so acting data that appears later is not seen by this state.
            acting = BehaviorData.GetActiveActing("Ruchang");
        }

        override protected void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (acting == null)
            {
                // With no acting, nothing is played, so no normal-end callback sends poseFinishAct
                // from this path.
                GotoBrotherState((int)LSEntityStateDef.Locomotion_stand);
            }
            else
                Behavior.PlayAct(acting, false);
        }

        override protected void OnStateEnd()
        {
            base.OnStateEnd();
        }

        override protected void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void OnActingNormalEnd(string strName)
        {
            GotoBrotherState((int)LSEntityStateDef.Locomotion_stand);
            // The finish message is sent after the state has already switched to standing.
            game.ProcessGameMsg(Parent.EntityWorld, (int)ServerMsgID.poseFinishAct, Parent.PlayerGUID);
        }
        /// <summary>
        /// The acting reference is shared with the source state, not copied.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState_PoseActing)
            {
                LSEntityState_PoseActing overValue = other as LSEntityState_PoseActing;
                acting = overValue.acting;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
