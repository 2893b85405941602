using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Base of every state an entity's behaviour runs. It reaches its behaviour and entity through
    /// the main state at the top of its parent chain, and keeps the per-state flags that skills read
    /// from the current child state (attack-free, jump-attack-free, run-free, pre-jump) and the
    /// number of frames spent in the state.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityState : LSState
    {
        /// <summary>
        /// A skill may be used from this state whatever its usage conditions say.
        /// </summary>
        public bool _m_bAckFree = false;
        /// <summary>
        /// A skill may be used from this state while jumping or falling.
        /// </summary>
        public bool _m_bJumpAckFree = false;
        /// <summary>
        /// Movement input may leave this state.
        /// </summary>
        public bool _m_bRunFree = false;
        /// <summary>
        /// The state is the run-up of a jump.
        /// </summary>
        public bool _bIsPre_Jump = false;
        /// <summary>
        /// A parry input may leave this state.
        /// </summary>
        protected bool parryFree = false;
        /// <summary>
        /// The acting the state plays has ended.
        /// </summary>
        protected bool bIsActingEnd = false;
        /// <summary>
        /// Name of the hit acting step last played by PlayBehitActingAnim.
        /// </summary>
        protected string curStep = null;
        /// <summary>
        /// The acting template a state looked up for itself (hit, death or pit acting).
        /// </summary>
        protected XplActTemplate.StructActTemplate beHitEntityActingData = null;
        /// <summary>
        /// Frames since the state began.
        /// </summary>
        public int curStateExeTime = 0;
        /// <summary>
        /// Whether the hit that led into this state came from behind; states that play hit or
        /// get-up actings pick their mirrored animation from it.
        /// </summary>
        protected bool hitBack = false;
        /// <summary>
        /// Behaviour handed to the constructor; a state built without one uses its parent's.
        /// </summary>
        [IgnoreSnapshot]
        protected LSBehavior m_baseBehavior = null;

        public LSEntityState()
            : base()
        {
        }

        public LSEntityState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSEntityState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent)
        {
            m_baseBehavior = baseAction;
        }

        /// <summary>
        /// Same flag as _m_bAckFree.
        /// </summary>
        protected bool ackFree
        {
            get { return _m_bAckFree; }
            set { _m_bAckFree = value; }
        }

        /// <summary>
        /// Same flag as _m_bJumpAckFree.
        /// </summary>
        protected bool jumpAckFree
        {
            get { return _m_bJumpAckFree; }
            set { _m_bJumpAckFree = value; }
        }

        /// <summary>
        /// Same flag as _m_bRunFree.
        /// </summary>
        protected bool runFree
        {
            get { return _m_bRunFree; }
            set { _m_bRunFree = value; }
        }

        /// <summary>
        /// Same flag as _bIsPre_Jump.
        /// </summary>
        protected bool preJump
        {
            get { return _bIsPre_Jump; }
            set { _bIsPre_Jump = value; }
        }

        /// <summary>
        /// The behaviour that owns the state machine: this state's own, else the first one up the
        /// parent chain.
        /// </summary>
        public LSBehavior Behavior
        {
            get
            {
                if (m_baseBehavior != null)
                    return m_baseBehavior;
                LSEntityState parent = _parentState as LSEntityState;
                return parent != null ? parent.Behavior : null;
            }
        }

        /// <summary>
        /// The entity the state belongs to.
        /// </summary>
        public LSEntity Parent
        {
            get
            {
                LSBehavior behavior = Behavior;
                return behavior != null ? behavior.Parent : null;
            }
        }

        public LSBehaviorComponentData BehaviorData
        {
            get
            {
                LSBehavior behavior = Behavior;
                return behavior != null ? behavior.BehaviorData : null;
            }
        }

        public LSEntity GetEntity()
        {
            return Parent;
        }

        /// <summary>
        /// Plays a step (e.g. "Back_01") of the current hit acting. The step just played is not
        /// replayed unless bIgnorSames is set. Returns whether the step was played. The step is
        /// also the entity's hit data CurStep, which the hit and death states follow.
        /// </summary>
        protected virtual bool PlayBehitActingAnim(string strActing, bool bIgnorSames = false, bool hitBack = false)
        {
            LSBehaviorComponentData behaviorData = BehaviorData;
            BehaviorData_BeAttack beAttack = behaviorData != null ? behaviorData.GetBehaviorData<BehaviorData_BeAttack>((int)EM_BehaviorData.BehaviorData_BeAttack) : null;
            if (!bIgnorSames && strActing == curStep && (beAttack == null || strActing == beAttack.CurStep))
                return false;
            curStep = strActing;
            if (beAttack != null)
                beAttack.CurStep = strActing;
            LSBehavior behavior = Behavior;
            if (behavior == null)
                return false;
            BeHitEntityActing acting = behavior.GetCurHitActing();
            if (acting == null)
                return false;
            return behavior.PlayActingAnim(strActing, acting);
        }

        /// <summary>
        /// The state this state hangs under: a main state, or an entrance state for the states an
        /// entrance step runs (a hero's jump down); null at the top.
        /// </summary>
        public LSEntityState GetParent()
        {
            return _parentState as LSEntityState;
        }

        /// <summary>
        /// Id of the sub-state left last, or LSES_INVALID when none has been left.
        /// </summary>
        public LSEntityStateType GetLastChildStateID()
        {
            if (LastSubStateID < 0)
                return LSEntityStateType.LSES_INVALID;
            return (LSEntityStateType)LastSubStateID;
        }

        protected override void OnStateBegin(object[] parameter)
        {
            curStateExeTime = 0;
            base.OnStateBegin(parameter);
        }

        protected override void OnUpdate()
        {
            curStateExeTime++;
            base.OnUpdate();
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityState)
            {
                LSEntityState o = other as LSEntityState;
                _m_bAckFree = o._m_bAckFree;
                _m_bJumpAckFree = o._m_bJumpAckFree;
                _m_bRunFree = o._m_bRunFree;
                _bIsPre_Jump = o._bIsPre_Jump;
                parryFree = o.parryFree;
                bIsActingEnd = o.bIsActingEnd;
                curStep = o.curStep;
                beHitEntityActingData = o.beHitEntityActingData;
                // A state built for a snapshot copy finds its behaviour on the copy of the source's
                // entity.
                if (m_baseBehavior == null && o.m_baseBehavior != null && o.m_baseBehavior.Parent != null)
                {
                    LSEntity entity = SnapshotHelper.Overwrite_LSEntity(null, o.m_baseBehavior.Parent);
                    if (entity != null)
                        m_baseBehavior = entity.Behavior;
                }
                curStateExeTime = o.curStateExeTime;
                hitBack = o.hitBack;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
