/*
 * Hands an entity animation step to the lockstep framework as a Scenario command. It then waits
 * for the host to signal that the same scenario, step, action and type have finished. Until
 * isSelfCmdRecv confirms receipt, the command is resent every LS_FRAME_RATE updates. IsFinished
 * reads the isFinished field directly.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_LSEntityAction : ScenarioAction
    {
        /// <summary>
        /// Update ticks since the last send; reset to zero after each resend.
        /// </summary>
        private int reportActionCmdTime = 0;
        public ScenarioAction_LSEntityAction(LSGame game)
            : base(game)
        {
            
        }

        /// <summary>
        /// Notifies the host that the action was created, then waits for a finished callback that
        /// matches this scenario, step, action and type. The subscription is made only when
        /// GameDelegate is non-null.
        /// </summary>
        protected override void OnStart(ActorUnit actorUnit)
        {
            if (game.GameDelegate != null && game.GameDelegate.OnScenarioActionCreate != null)
            {
                game.GameDelegate.OnScenarioActionCreate(scenarioID, stepIndex, actionIndex, (byte)type);
            }
            if (game.GameDelegate != null)
            {
                game.GameDelegate.OnScenarioActionFinished += OnScenarioActionFinished;
            }
            isFinished = false;
            InputCmd();
        }
        
        /// <summary>
        /// Callbacks for other actions are ignored. A match finishes the action and unsubscribes,
        /// so later matches have no effect.
        /// </summary>
        private void OnScenarioActionFinished(int scenarioID, byte stepIndex, byte actionIndex, byte createType)
        {
            if (cmd.scenarioID == scenarioID && cmd.scenarioStepIndex == stepIndex && cmd.scenarioActionIndex == actionIndex && cmd.scenarioCreateType == createType)
            {
                isFinished = true;
                game.GameDelegate.OnScenarioActionFinished -= OnScenarioActionFinished;
            }
        }

        public override bool IsFinished()
        {
            return isFinished;
        }

        /// <summary>
        /// Fills the shared cmd with this action's identifiers before each send, so every resend
        /// carries the same values.
        /// </summary>
        private void InputCmd()
        {
            cmd.type = (int)Command_Type.Scenario;
            cmd.scenarioID = scenarioID;
            cmd.scenarioStepIndex = stepIndex;
            cmd.scenarioActionIndex = actionIndex;
            cmd.scenarioCreateType = (byte)type;
            game.lsFramework.InputCommand(cmd, true,true,true);

        }

        /// <summary>
        /// Example: with LS_FRAME_RATE at 30, an unconfirmed command is sent at start and again
        /// after every 30 updates.
        /// </summary>
        protected override void OnUpdate()
        {
            if (!isSelfCmdRecv)
            {
                reportActionCmdTime++;
                if (reportActionCmdTime >= LSDefine.LS_FRAME_RATE)
                {
                    InputCmd();
                    reportActionCmdTime = 0;
                }
            }
        }

    }
}
