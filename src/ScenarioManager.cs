using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Plays the stage's scenarios (cutscenes). Its ScenarioTrigger starts them from battle
    /// messages; a scenario plays its steps in order, every actor unit of a step as one
    /// ScenarioAction, and then its end steps. A scenario asked for while another plays waits its
    /// turn. A copy result that arrives during a scenario is held back until the scenario ends.
    /// </summary>
    public class ScenarioManager : LSBase
    {
        /// <summary>
        /// The scenario being played.
        /// </summary>
        public class ScenarioInfo
        {
            public bool bInScenario = false;
            /// <summary>
            /// Id of the trigger unit that started it.
            /// </summary>
            public int nTriggerID = 0;
            public int nScenarioID = 0;
            public int nSceneID = 0;
            public int nStepIndex = 0;
            /// <summary>
            /// Whether the end steps are playing.
            /// </summary>
            public bool bEndStep = false;
        }

        private struct WaitingScenario
        {
            public int nTriggerID;
            public int nScenarioID;
            public int nSceneID;
        }

        private ScenarioInfo m_curScenario = new ScenarioInfo();
        private ScenarioUnit m_curUnit = null;
        private ScenarioTrigger m_trigger = null;
        private List<ScenarioAction> m_listAction = new List<ScenarioAction>();
        private Queue<WaitingScenario> m_waiting = new Queue<WaitingScenario>();
        private List<int> m_listSkipSeat = new List<int>();

        private Action<bool, LSEntity, LSEntity> m_copyResultFunc = null;
        private bool m_copyResultWin = false;
        private LSEntity m_copyResultA = null;
        private LSEntity m_copyResultB = null;

        private LSGameDelegate m_hookedDelegate = null;
        private LSCommandManager m_hookedCommandManager = null;

        public ScenarioManager(LSGame game)
            : base(game)
        {
        }

        public ScenarioInfo CurScenario
        {
            get { return m_curScenario; }
        }

        public void Initialized()
        {
            m_trigger = new ScenarioTrigger(game);
            m_trigger.Init(null);
            Hook();
        }

        /// <summary>
        /// Listens to the game delegate (trigger start and stop) and to the shared commands (scenario
        /// skips) once they exist; the delegate is made after the game's Init.
        /// </summary>
        private void Hook()
        {
            if (m_hookedDelegate == null && game.GameDelegate != null)
            {
                m_hookedDelegate = game.GameDelegate;
                m_hookedDelegate.OnStartScenarioTrigger += OnStartScenarioTrigger;
                m_hookedDelegate.OnStopScenarioTrigger += OnStopScenarioTrigger;
            }
            if (m_hookedCommandManager == null && game.Main_EntityWorld != null && game.Main_EntityWorld.CommandManager != null)
            {
                m_hookedCommandManager = game.Main_EntityWorld.CommandManager;
                m_hookedCommandManager.OnEverybodyCommand += OnEverybodyCommand;
            }
        }

        private void OnStartScenarioTrigger(int copyID, int sceneID)
        {
            if (m_trigger != null)
                m_trigger.StartScenarioTrigger(sceneID, copyID);
        }

        private void OnStopScenarioTrigger()
        {
            if (m_trigger != null)
                m_trigger.StopScenarioTrigger();
        }

        private void OnEverybodyCommand(int seatIndex, Command cmd)
        {
            if (cmd.type == (byte)CommandType.SkipScenario && m_curScenario.bInScenario && !m_listSkipSeat.Contains(seatIndex))
                m_listSkipSeat.Add(seatIndex);
        }

        public bool IsScenarioActive()
        {
            return m_curScenario.bInScenario;
        }

        public bool IsScenarioMonster(long buddyID)
        {
            return m_trigger != null && m_trigger.IsScenarioMonster(buddyID);
        }

        /// <summary>
        /// Whether the seat skipped the playing scenario or its player's commands are lost, so no
        /// seat waits for it.
        /// </summary>
        public bool IsSeatSkipOrOffline(int seatIndex)
        {
            if (m_listSkipSeat.Contains(seatIndex))
                return true;
            if (game.Main_EntityWorld == null || game.Main_EntityWorld.PlayerTeamManager == null)
                return false;
            LSPlayerTeam team = game.Main_EntityWorld.PlayerTeamManager.GetTeamBySeatIndex(seatIndex);
            if (team == null || team.CurEntity == null || team.CurEntity.CommandLostComp == null)
                return false;
            return team.CurEntity.CommandLostComp.isLost;
        }

        /// <summary>
        /// Starts the scenario now, or after the one playing.
        /// </summary>
        public void OnStartScenario(int triggerID, int scenarioID, int sceneID = 0)
        {
            if (m_curScenario.bInScenario)
            {
                WaitingScenario waiting;
                waiting.nTriggerID = triggerID;
                waiting.nScenarioID = scenarioID;
                waiting.nSceneID = sceneID;
                m_waiting.Enqueue(waiting);
                return;
            }
            ScenarioUnit unit = DataLayer.Instance.scenarioData.GetScenarioUnit(scenarioID);
            if (unit == null)
            {
                LSLog.LogError("scenario not found: " + scenarioID);
                return;
            }
            m_curUnit = unit;
            m_curScenario.bInScenario = true;
            m_curScenario.nTriggerID = triggerID;
            m_curScenario.nScenarioID = scenarioID;
            m_curScenario.nSceneID = sceneID;
            m_curScenario.nStepIndex = 0;
            m_curScenario.bEndStep = false;
            m_listSkipSeat.Clear();
            SetActive(true);
            StartStep();
        }

        /// <summary>
        /// A copy result to hand over once no scenario plays; a later one replaces it.
        /// </summary>
        public void SetCopyResultFunc(Action<bool, LSEntity, LSEntity> func, bool isWin, LSEntity a, LSEntity b)
        {
            m_copyResultFunc = func;
            m_copyResultWin = isWin;
            m_copyResultA = a;
            m_copyResultB = b;
        }

        public void UpdateLockstep()
        {
            Hook();
            if (m_trigger != null)
                m_trigger.Update();

            if (m_curScenario.bInScenario)
            {
                bool stepDone = true;
                for (int i = 0; i < m_listAction.Count; i++)
                {
                    ScenarioAction action = m_listAction[i];
                    action.UpdateLockstep();
                    if (!action.IsFinished() && !action.IsAutoEnd())
                        stepDone = false;
                }
                if (stepDone)
                {
                    EndStep();
                    m_curScenario.nStepIndex++;
                    StartStep();
                }
            }

            if (!m_curScenario.bInScenario && m_waiting.Count > 0)
            {
                WaitingScenario next = m_waiting.Dequeue();
                OnStartScenario(next.nTriggerID, next.nScenarioID, next.nSceneID);
            }

            if (!m_curScenario.bInScenario && m_copyResultFunc != null)
            {
                Action<bool, LSEntity, LSEntity> func = m_copyResultFunc;
                m_copyResultFunc = null;
                func(m_copyResultWin, m_copyResultA, m_copyResultB);
                m_copyResultA = null;
                m_copyResultB = null;
            }
        }

        /// <summary>
        /// Starts the actions of the current step. Past the last step the end steps follow; past
        /// those the scenario ends.
        /// </summary>
        private void StartStep()
        {
            List<StepUnit> steps = m_curScenario.bEndStep ? m_curUnit.listEndStep : m_curUnit.listStep;
            if (m_curScenario.nStepIndex >= steps.Count)
            {
                if (!m_curScenario.bEndStep)
                {
                    m_curScenario.bEndStep = true;
                    m_curScenario.nStepIndex = 0;
                    StartStep();
                }
                else
                {
                    EndScenario();
                }
                return;
            }
            StepUnit step = steps[m_curScenario.nStepIndex];
            ScenairoCreateType createType = m_curScenario.bEndStep ? ScenairoCreateType.END : ScenairoCreateType.LOCAL;
            for (int i = 0; i < step.listActorUnit.Count; i++)
            {
                ActorUnit actorUnit = step.listActorUnit[i];
                ScenarioAction action = ScenarioActionFactory.CreateScenarioAction(game, (ShowType)actorUnit.nShowType);
                if (action == null)
                    continue;
                action.Start(actorUnit, m_curScenario.nScenarioID, (byte)m_curScenario.nStepIndex, (byte)i, createType);
                m_listAction.Add(action);
            }
        }

        private void EndStep()
        {
            for (int i = 0; i < m_listAction.Count; i++)
            {
                m_listAction[i].DoEnd();
            }
            m_listAction.Clear();
        }

        private void EndScenario()
        {
            EndStep();
            if (m_trigger != null)
                m_trigger.RemoveScenarioTriggerListHpUnit(m_curScenario.nScenarioID);
            m_curScenario.bInScenario = false;
            m_curScenario.bEndStep = false;
            m_curScenario.nStepIndex = 0;
            m_curUnit = null;
            m_listSkipSeat.Clear();
            SetActive(false);
        }

        /// <summary>
        /// Tells the scene logic and the states that a scenario started or ended.
        /// </summary>
        private void SetActive(bool active)
        {
            if (game.GameDelegate != null && game.GameDelegate.OnScenarioActive != null)
                game.GameDelegate.OnScenarioActive(active);
            game.ProcessGameMsg<bool>(null, (int)DgMsgID.OnScenarioActive, active);
        }

        /// <summary>
        /// Stops the playing scenario at once; waiting ones still follow.
        /// </summary>
        public void HideScenario()
        {
            if (!m_curScenario.bInScenario)
                return;
            if (game.GameDelegate != null && game.GameDelegate.OnScenarioForceEnd != null)
                game.GameDelegate.OnScenarioForceEnd();
            EndScenario();
        }

        /// <summary>
        /// Stops the playing scenario, forgets the waiting ones and the stage's trigger listeners
        /// (a new scene starts its own).
        /// </summary>
        public void ClearScenarios()
        {
            m_waiting.Clear();
            HideScenario();
            if (m_trigger != null)
            {
                m_trigger.StopScenarioTrigger();
                m_trigger.ClearListeners();
            }
        }

        public override void Destroy()
        {
            ClearScenarios();
            if (m_trigger != null)
            {
                m_trigger.Destroy();
                m_trigger = null;
            }
            if (m_hookedDelegate != null)
            {
                m_hookedDelegate.OnStartScenarioTrigger -= OnStartScenarioTrigger;
                m_hookedDelegate.OnStopScenarioTrigger -= OnStopScenarioTrigger;
                m_hookedDelegate = null;
            }
            if (m_hookedCommandManager != null)
            {
                m_hookedCommandManager.OnEverybodyCommand -= OnEverybodyCommand;
                m_hookedCommandManager = null;
            }
            m_copyResultFunc = null;
            base.Destroy();
        }
    }
}
