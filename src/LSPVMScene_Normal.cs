/*
 * Normal PvM scene state. On entry it shows the fight controls and, when no scenario is playing,
 * re-arms every player's AI and auto-fight and enables input commands; it also refreshes the
 * rudder UI of ERuder pits. Leaving the state hides all panels.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSPVMScene_Normal : LSState
    {
        public LSPVMScene_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        { 
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            if (game.GameDelegate.OnReqShowFightContrlUI != null)
            {
                game.GameDelegate.OnReqShowFightContrlUI();
            }

            //剧情解除时重新激活AI
            if (!game.scenarioManager.IsScenarioActive())
            {
                var lsPlayerList = game.Main_EntityWorld.EntityCollection.Player;
                LSEntity deadMaster = null;
                // Each player's AI pause count is reset and auto-fight activated; AI itself is
                // enabled, and the auto-fight timer reset, only for players on auto-fight or
                // flagged as command-lost.
                for (int i = 0; i < lsPlayerList.Count; i++)
                {
                    deadMaster = lsPlayerList[i];
                    deadMaster.AISystem.ResetAIPauseCount();
                    deadMaster.PlayerAutoFightComp.Active();

                    if (deadMaster.PlayerAutoFightComp.AutoFight || deadMaster.CommandLostComp.isLost)
                    {
                        deadMaster.AISystem.SetEnableAI(true);
                        deadMaster.PlayerAutoFightComp.ResetTime();
                    }
                }
            }

            var pits = game.Main_EntityWorld.EntityCollection.Pits;
            foreach (var pit in pits)
            {
                // The cast assumes each ERuder pit carries an LSRuderBehavior; any other behavior
                // type throws InvalidCastException.
                if (pit.Kind == (int)EntityKind.ERuder)
                {
                    ((LSRuderBehavior)pit.Behavior).CheckShowRunderUI();
                }
            }
            
            //任务模式当前的剧情结束后，状态会恢复到Normal状态。此处需要开启对应的输入Command命令收发
            if (!game.scenarioManager.IsScenarioActive())
            {
                game.EnableInputCommand = true;
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            // Runs on every exit, whatever state comes next.
            if (game.GameDelegate.OnHideAllPanel != null)
            {
                game.GameDelegate.OnHideAllPanel();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSPVMScene_Normal)
            {
                var sendInfo = other as LSPVMScene_Normal;

            }
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
