using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Logic side of a scenario action on entities (the subclasses are in LSScenarioAction.cs). The
    /// scenario synchronizer starts it once every seat has agreed and updates it each frame; when
    /// it has finished it reports so once through GameDelegate.OnScenarioActionFinished, which ends
    /// the matching ScenarioAction on every seat.
    /// </summary>
    public abstract class LSScenarioAction : LSBase
    {
        protected int scenarioID;
        protected byte stepIndex;
        protected byte actionIndex;
        protected byte createType;
        private bool m_bStarted = false;
        private bool m_bReported = false;

        public LSScenarioAction(LSGame game)
            : base(game)
        {
        }

        protected abstract void OnStart(ActorUnit actorUnit);

        protected virtual void OnUpdate()
        {
        }

        public virtual bool IsFinished()
        {
            return false;
        }

        public bool IsStarted()
        {
            return m_bStarted;
        }

        public void Start(ActorUnit actorUnit, int scenarioID, byte stepIndex, byte actionIndex, byte createType)
        {
            this.scenarioID = scenarioID;
            this.stepIndex = stepIndex;
            this.actionIndex = actionIndex;
            this.createType = createType;
            m_bStarted = true;
            m_bReported = false;
            OnStart(actorUnit);
        }

        /// <summary>
        /// Runs OnUpdate until the action has finished, then reports the finish once.
        /// </summary>
        public void Update()
        {
            if (m_bReported)
                return;
            if (!IsFinished())
                OnUpdate();
            if (IsFinished())
            {
                m_bReported = true;
                if (game.GameDelegate != null && game.GameDelegate.OnScenarioActionFinished != null)
                    game.GameDelegate.OnScenarioActionFinished(scenarioID, stepIndex, actionIndex, createType);
            }
        }
    }
}
