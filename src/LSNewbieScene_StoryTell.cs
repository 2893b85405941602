/*
 * Story step of the newbie stage. On begin it asks for the plot of the current scene; it then
 * polls the scenario manager each update and raises the boat-hit scenario callback once no
 * scenario is active.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSNewbieScene_StoryTell : LSState
    {
        private bool bIsWaitScenario = false;

        public LSNewbieScene_StoryTell(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }
        
        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            // Set before the broadcast so the very next update starts polling.
            bIsWaitScenario = true;
            Broadcast<object, object, DgMsgID>(DgMsgID.DM_FIGHT_SCENARIO, game.GameModel.SceneID, null, DgMsgID.DM_FIGHT_SCENARIO);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!bIsWaitScenario)
            {
                return;
            }

            // Polled from the first update after begin; clearing the flag makes the callback fire
            // once per entry.
            if (!game.scenarioManager.IsScenarioActive())
            {
                bIsWaitScenario = false;
                if ((game.GameDelegate as LSDelegate_NewBie).OnNewbie_BeginBoatHitScenario != null)
                {
                    (game.GameDelegate as LSDelegate_NewBie).OnNewbie_BeginBoatHitScenario();
                }
            }
        }

        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSNewbieScene_StoryTell)
            {
                LSNewbieScene_StoryTell ref_comp = obj as LSNewbieScene_StoryTell;
                // The wait flag is the only state to copy, and nothing is copied once
                // LSBase.HasOverwrite(this) is true.
                this.bIsWaitScenario = ref_comp.bIsWaitScenario;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
