/*
 * Runs one entity's AI on each lockstep frame. It keeps the current target, picks skills from the
 * skill table and the director, works out where to stand relative to the target, and ticks the
 * locomotion, intention, summon and swop states. Init builds this state and registers message
 * handlers. ReInit, Reset and the pool hooks return a reused instance to its starting values.
 * Update and most handlers do nothing until SetEnableAI(true) runs, and target searches go through
 * TargetingMethod delegates that sort candidates by distance with a fixed tie-break. Overwrite
 * copies another instance's state field by field when a snapshot is restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeepCopy;
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// Component attached to one entity, reached through Parent. After a snapshot restore, any
    /// field that Overwrite does not copy keeps its local value, so state that affects the
    /// simulation has to be copied there.
    /// </summary>
    [Snapshot]
    public class LSAISystem : LSLogicComponent
    {
        private readonly int SWITCH_CD = Config.FRAME_RATE; //AI攻击目标的切换间隔
        /// <summary>
        /// Ten times SWITCH_CD, in the same frame units.
        /// </summary>
        private readonly int MAX_LOCKTIME = 10 * Config.FRAME_RATE; //技能指定目标的时间

        /// <summary>
        /// Created in Init with state id 0 and plugged into the message pipe before its own Init
        /// runs. Update ticks it before the intention state. Reset resets it, and pool recycling
        /// keeps the same instance.
        /// </summary>
        protected LSAILocomotionMainState locomotionState;

        /// <summary>
        /// Set by SetAIScript and by Overwrite. While it is null, Update skips it; Destroy and pool
        /// recycling set it back to null. GetEngageRandomEvent reads it without a null check.
        /// </summary>
        protected LSAIState intentionState;
        /// <summary>
        /// Overwrite copies it like intentionState. When no instance exists, it creates one of the
        /// source's runtime type.
        /// </summary>
        protected LSAIState intentionMainStateCache;
        /// <summary>
        /// Created only when Parent.Kind is 5, in Init or ReInit. Update ticks it after the
        /// intention state.
        /// </summary>
        protected LSAIEntitySummon summon;
        /// <summary>
        /// Ticked by Update only while GameModel.ENABLE_SWOPBUDDY is on; Reset calls its Reset when
        /// it is present.
        /// </summary>
        protected LSAISwopMainState swopMainState;
        /// <summary>
        /// Created only when Parent.Kind is 0. SetEnableAI calls Active or Deactive on it, and
        /// Update ticks it whenever the AI runs.
        /// </summary>
        private LSAIUseFleeSkillTrigger useFleeSkillTrigger;
        /// <summary>
        /// Master switch read through GetEnableAI. SetEnableAI and Overwrite are the only places
        /// that change it. Update and the message handlers return early while it is false.
        /// </summary>
        private bool enable = false;

        /// <summary>
        /// Keyed by the int value of LSTargetingMethodType and filled by InitialTargetingMethod. A
        /// type with no entry, such as 4 or 5, makes the indexer in RegisterTarget throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<int, TargetingMethod> targetingMethodMap;
        /// <summary>
        /// Set to 0 in Init and ReInit, which selects PositionClosest; SetTargetingMethod changes
        /// it.
        /// </summary>
        private LSTargetingMethodType targetingMethod;

        /// <summary>
        /// Init fills it with a per-instance copy of s_AIScriptTypes, so adding to one instance's
        /// map leaves the shared static and other instances unchanged. SetAIScript looks names up
        /// here.
        /// </summary>
        protected Dictionary<string, Type> dictAIScriptType;

        /// <summary>
        /// The AI scripts a skill can switch to (the third field of SkillLevelBaseData's
        /// m_strChangeAction), by class name: every LSAIScript of the battle logic.
        /// </summary>
        private static readonly Dictionary<string, Type> s_AIScriptTypes = typeof(LSAIScript).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(LSAIScript)) && !t.IsAbstract).ToDictionary(t => t.Name);

        /// <summary>
        /// Where the entity was told to go when it was made (a summon's born parameters); an
        /// LSWalkToTargetAI script walks there.
        /// </summary>
        protected List<GameData.BornParam> listBornParam;

        /// <summary>
        /// Backs Pause. Every Pause = true adds one, so nested pause requests stack and each needs
        /// its own Pause = false.
        /// </summary>
        private int pauseCount = 0;
        /// <summary>
        /// Frames left before the next attack. Update lowers it once per frame that gets past all
        /// gates, and ActiveAttackDelay reloads it from the AttackInterval attribute.
        /// </summary>
        public int attackDelay = 0;
        /// <summary>
        /// Counts frames that reached the born-idle check in Update. While it is below
        /// bornIdleTime, entities whose Kind is not 0 stay idle.
        /// </summary>
        private int bornTime = 0;
        /// <summary>
        /// Defaults to 3. Kinds 3 and 4 take it from the BORN_TIME attribute instead. With 3, the
        /// first two counted frames return early and the third runs the AI.
        /// </summary>
        private int bornIdleTime = 3;
        /// <summary>
        /// Captured in PostInit; ResetEntityBornPos moves the entity back here.
        /// </summary>
        private LSVector bornPos = LSVector.Zero;
        /// <summary>
        /// Set by OnBeAttack to the attacker's owner if it has one, otherwise to the attacker
        /// itself.
        /// </summary>
        public LSEntity lastAttacker = null;
        /// <summary>
        /// While true, RegisterTarget and UnregisterTarget leave curTarget untouched.
        /// TargetLastAttacker clears it once ClearTargetCounter fires.
        /// </summary>
        public bool hasLastAttacker = false;
        /// <summary>
        /// The entity all range and position helpers measure against. It is cleared on death, reset
        /// and failed SetTarget, and oldOwnerID goes back to -1 each time.
        /// </summary>
        private LSEntity curTarget = null;
        public LSVector nextPartPos;
        /// <summary>
        /// Counts down _targetLastAttackerTime. Init and ReInit rebuild it from the current value,
        /// and Reset and ResetTargetLastAttacker rearm it.
        /// </summary>
        private LSCounter ClearTargetCounter;
        /// <summary>
        /// Set together with nextPartPos by SetNextPartPos. While it stays true, later positions
        /// are ignored until SetNextPartPosNull clears it.
        /// </summary>
        public bool needGotoNextPart = false;
        public bool _isStriking = false;
        public bool bCheckStrikeEnable = false;
        public bool _isOpportunityStrikeLocked = false;
        /// <summary>
        /// While true, Update calls TargetLastAttacker on every active frame until the counter
        /// fires and clears it.
        /// </summary>
        private bool bStartTargetLastAttacker = false;
        public int _restStandTime = Config.FRAME_RATE;
        public int _restStandTimeRange = 2 * Config.FRAME_RATE;
        public int _wanderDistanceRange = 30000;
        public int _engageStandTime = Config.FRAME_RATE / 2;
        public int _engageStandTimeRange = Config.FRAME_RATE;
        public int _engageApproachTimeOut = 5 * Config.FRAME_RATE;

        public int _primeTimeOut = 5 * Config.FRAME_RATE;

        /// <summary>
        /// Length given to ClearTargetCounter. A change takes effect only when the counter is next
        /// rebuilt or reset.
        /// </summary>
        public int _targetLastAttackerTime = 4 * Config.FRAME_RATE;
        public int _approachDistMin = 20000;
        public int _approachDistMax = 40000;
        public int _approachOffsetMin = 0;
        public int _approachOffsetMax = 15000;
        public int _oppoAttackProb = 20;
        public int _needRunDistance = 50000;
        public int _primeAttackCheckCycle = 15000;
        public int _beHitCounterProb = 20;
        public int _oppoAttackCheckStartDelay = 0;
        public int _oppoAttackCheckCycle = 0;
        public int _needFollowDistance = 40000;
        /// <summary>
        /// Bounds passed to GameRandom.Range by RandomSkillMaxHitCounts. ResetSkillMaxHitCounts
        /// uses only the minimum.
        /// </summary>
        public int _attackNumMin = 1;
        public int _attackNumMax = 1;
        /// <summary>
        /// Percent chance that GetEngageRandomEvent answers Stand instead of Provoke.
        /// </summary>
        public int _standProp = 60;
        public int _provokeProp = 20;
        public int _standSelectTargetProp = 0;
        /// <summary>
        /// IsInProvokeDis is true at this distance or farther.
        /// </summary>
        public int _provokeDis = 20000;
        public int _approachMinTime = 2 * Config.FRAME_RATE;
        public int _approachMaxTime = 5 * Config.FRAME_RATE;
        public int _approachWaitTime = 2 * Config.FRAME_RATE / 3;
        public int _useComboProb = 100;
        public int _pk_targetground_runaway_prob = 1;
        public int _useFleeSkillWhileBeHitDuration = 5 * Config.FRAME_RATE;
        /// <summary>
        /// Percentages of a skill's maximum range. Both must be non-zero, together with the skill's
        /// m_nRangeBestX, for GetSkillAttackBestRange to pick a random distance instead of the
        /// midpoint.
        /// </summary>
        public int _minBestAttackDisRatio = 0;
        public int _maxBestAttackDisRatio = 0;

        protected string strAIKind;
        /// <summary>
        /// Skill ids stored by PrepareAttack, PrepareRandomAttack, GetPrimeSkillAttack and
        /// PrepareNormalAttack. The IsTargetIn*Range methods test the target against them.
        /// </summary>
        public int m_OppoSkillID;
        public int m_PrimeSkillID;
        public int m_NormalAttackID;
        public string strPitActionKind;
        /// <summary>
        /// Lock time set by SetTarget. While positive, Update raises it by one each frame, before
        /// the enable check, so it keeps growing even while the AI is disabled or paused.
        /// </summary>
        protected int m_fForceLockTargetTime;
        /// <summary>
        /// Combo started by CheckComboAction. It stays set, and blocks a new combo, until
        /// ResetCurComboData.
        /// </summary>
        public BehaviorComboData m_curComboData;
        public bool bAttackOnce = false;
        /// <summary>
        /// Lets SetMaxSight act only on the first target acquired after Reset or ReInit.
        /// </summary>
        private bool bFirstGetTarget = true;
        /// <summary>
        /// Set to -1 every time curTarget is cleared.
        /// </summary>
        private long oldOwnerID = -1;
        /// <summary>
        /// True only for the GodRunaway, LsEdcWar and LsRob game types.
        /// </summary>
        public bool targetIsGodRunaway = false;
        public bool prime_immediateAction = false;
        /// <summary>
        /// While true, OnBeAttack ignores hits, so being struck does not retarget the entity.
        /// </summary>
        public bool LockTargetInSight;

        /// <summary>
        /// Lay-hit count handed to the director by OnBeAttackLay; it returns to 0 when the director
        /// reports a skill was used.
        /// </summary>
        public int nBeAttackLayTimes;

        /// <summary>
        /// Drops every stacked pause at once, unlike a single Pause = false.
        /// </summary>
        public void ResetAIPauseCount()
        {
            pauseCount = 0;
        }
        
        /// <summary>
        /// Two sets to true followed by one set to false leave the count at 1, so the entity stays
        /// paused.
        /// </summary>
        public bool Pause
        {
            get => pauseCount > 0;
            set
            {
                if (value)
                    pauseCount++;
                else
                {
                    // Clamping stops an unmatched unpause from hiding the next pause. Without it,
                    // 0 would drop to -1, and a following true would only bring it back to 0,
                    // which still reads as not paused.
                    pauseCount--;
                    if (pauseCount < 0)
                        pauseCount = 0;
                }
            }
        }

        public LSAILocomotionMainState LocomotionState
        {
            get
            {
                return locomotionState;
            }
        }

        public LSAIState IntentionState
        {
            get
            {
                return intentionState;
            }
        }
        
        /// <summary>
        /// Null unless Parent.Kind is 5.
        /// </summary>
        public LSAIEntitySummon Summon
        {
            get
            {
                return summon;
            }
        }

        public LSAISwopMainState SwopMainState
        {
            get
            {
                return swopMainState;
            }
        }

        /// <summary>
        /// Chooses which delegate the parameterless RegisterTarget calls. The value must have an
        /// entry in targetingMethodMap.
        /// </summary>
        public void SetTargetingMethod(LSTargetingMethodType type)
        {
            targetingMethod = type;
        }

        /// <summary>
        /// Set-up happens in Init, and in ReInit for pooled reuse.
        /// </summary>
        public LSAISystem()
        {
        }

        /// <summary>
        /// Builds the AI for Parent. It creates the targeting map, the counter, the script map and
        /// the locomotion state, creates summon and flee-trigger helpers for certain kinds, and
        /// registers message handlers. The AI stays disabled until SetEnableAI(true).
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            LockTargetInSight = false;
            targetingMethodMap = new Dictionary<int, TargetingMethod>();
            InitialTargetingMethod();
            // 0 selects PositionClosest from the map just built.
            targetingMethod = 0;

            ClearTargetCounter = new LSCounter(_targetLastAttackerTime);
            dictAIScriptType = new Dictionary<string, Type>(s_AIScriptTypes);

            locomotionState = new LSAILocomotionMainState(game, 0, null, this);
            PlugInMsgPipe(locomotionState);
            locomotionState.Init();

            // Only Kind 5 gets a summon helper.
            if (Parent.Kind == 5)
            {
                summon = new LSAIEntitySummon(Parent.EntityWorld);
                summon.Init(Parent);
            }

            if (Parent.Kind == 3 || Parent.Kind == 4)
            {
                // Kinds 3 and 4 take their born idle frames from an attribute instead of the
                // default 3.
                bornIdleTime = (int) Parent.Attribute.GetAttr(AttrID.BORN_TIME);
            }
            
            if (game.BattleSeedData.type == (int)GameType.GodRunaway || game.BattleSeedData.type == (int)GameType.LsEdcWar || game.BattleSeedData.type == (int)GameType.LsRob)
            {
                targetIsGodRunaway = true;
            }

            if (Parent.Kind == 0)
                useFleeSkillTrigger = new LSAIUseFleeSkillTrigger(this);

            // Leaves the hit count equal to its maximum. Reset sets count 0 and max =
            // _attackNumMin (1 by default), then the next call sets count = max = 1.
            ResetSkillMaxHitCounts();
            SetMaxSkillHitCounts();

            // These handlers run through the message system; each checks enable before acting,
            // apart from OnBeAttackLay's early flag set.
            RegisterMsg<object[]>(MessageID.ON_ATTACK_SUC, OnAttackSuc);
            RegisterMsg<object[]>(MessageID.ON_SOMEBODY_DIE, OnSomeoneDie);
            RegisterMsg(MessageID.ON_BEATTACK_LAY, OnBeAttackLay);

            RegisterMsg<LSEntity, int>(MessageID.ON_LOCK_TARGET, OnLockTarget);
        }

        /// <summary>
        /// Used when taking an instance from the pool. It repeats Init's per-kind set-up and clears
        /// combat fields. It does not call base.Init, re-register messages, or rebuild
        /// locomotionState and dictAIScriptType, which keep their Init-time instances.
        /// </summary>
        public void ReInit()
        {
            nBeAttackLayTimes = 0;
            LockTargetInSight = false;
            targetingMethodMap = new Dictionary<int, TargetingMethod>();
            InitialTargetingMethod();
            targetingMethod = 0;

            ClearTargetCounter = new LSCounter(_targetLastAttackerTime);
            // Returned to the default before the kind check, so only Kinds 3 and 4 take the
            // attribute value.
            bornIdleTime = 3;
            if (Parent.Kind == 5)
            {
                summon = new LSAIEntitySummon(Parent.EntityWorld);
                summon.Init(Parent);
            }

            if (Parent.Kind == 3 || Parent.Kind == 4)
            {
                bornIdleTime = (int)Parent.Attribute.GetAttr(AttrID.BORN_TIME);
            }

            if (game.BattleSeedData.type == (int)GameType.GodRunaway || game.BattleSeedData.type == (int)GameType.LsEdcWar || game.BattleSeedData.type == (int)GameType.LsRob)
            {
                targetIsGodRunaway = true;
            }

            // For other kinds the field keeps its value, which pool recycling has already set to
            // null.
            if (Parent.Kind == 0)
                useFleeSkillTrigger = new LSAIUseFleeSkillTrigger(this);

            attackDelay = 0;
            bornTime = 0;
            lastAttacker = null;
            hasLastAttacker = false;
            curTarget = null;
            needGotoNextPart = false;
            nextPartPos = LSVector.Zero;
            _isStriking = false;
            m_OppoSkillID = 0;
            m_PrimeSkillID = 0;
            m_NormalAttackID = 0;
            bCheckStrikeEnable = false;
            _isOpportunityStrikeLocked = false;
            bStartTargetLastAttacker = false;
            bAttackOnce = false;
            bFirstGetTarget = true;
            // These two are overwritten again by the ResetSkillMaxHitCounts and
            // SetMaxSkillHitCounts calls at the end.
            m_nSkillHitCount = 0;
            m_nMaxSkillHitCount = 1;
            m_fForceLockTargetTime = 0;
            oldOwnerID = -1;
            // Recomputed from the game type here, so a reused AI matches a freshly initialised one.
            targetIsGodRunaway = game.BattleSeedData.type == (int)GameType.GodRunaway || game.BattleSeedData.type == (int)GameType.LsEdcWar || game.BattleSeedData.type == (int)GameType.LsRob;
            prime_immediateAction = false;

            LockTargetInSight = false;

            nBeAttackLayTimes = 0;

            ResetSkillMaxHitCounts();
            SetMaxSkillHitCounts();
        }

        public override void InitOnGetFromPool(object param)
        {
            // The pool parameter is ignored; all values come from Parent and the game.
            ReInit();
        }

        /// <summary>
        /// Reset disables the AI and clears targets first. The per-script states are then dropped,
        /// while locomotionState and dictAIScriptType survive for reuse.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            Reset();
            intentionState = null;
            summon = null;
            swopMainState = null;
            useFleeSkillTrigger = null;
        }

        public override void PostInit()
        {
            base.PostInit();
            // Records the position after base.PostInit; ResetEntityBornPos later returns here.
            bornPos = Parent.Transform.Pos;
        }

        /// <summary>
        /// Runs the AI for one frame behind a chain of gates: the global AI switch, enable, halt,
        /// command handler, pause, X-move lock, alive, born idle and the main state. Only when all
        /// pass does it tick the director and the AI states.
        /// </summary>
        public override void Update()
        {
            base.Update();

            // With the global switch off, even the force-lock timer below stops advancing.
            if (!game.GameModel.ENABLE_AI) return;
            // The timer counts upward while positive and runs ahead of every other gate.
            if (m_fForceLockTargetTime > 0) m_fForceLockTargetTime++;
            if (!GetEnableAI())
                return;

            if (Parent.Behavior.Halt)
                return;

            if (Parent.CommandHandler != null && !Parent.CommandHandler.EnableCommandHandler)
                return;

            if (Pause)
                return;
            
            if (Parent.Transform.Lock_XMove) return;
            if (!Parent.Attribute.IsAlive) return;
            // Counted only on frames that got past the earlier gates, so paused or halted frames
            // do not shorten the born idle.
            bornTime++;
            // Kind 0 never waits for the born idle.
            if (Parent.Kind != 0)
                if (bornTime < bornIdleTime)
                    return;

            // The director's timers advance before the main-state check, so they run even on
            // frames that return just below.
            var director = Parent.Director;
            if (director != null)
            {
                director.UpdateTimeSkill();
                director.UpdateFrame();
            }

            if(useFleeSkillTrigger != null)
            {
                useFleeSkillTrigger.UpdateLockstep();
            }

            // AI states tick only when the main state's child is STOP, INACTIVATED, QTE_IDLE,
            // AI_ENABLE or INIT. A null StateMain lets the update go on.
            if (Parent.Behavior.StateMain != null)
                if (Parent.Behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.STOP &&
                    Parent.Behavior.StateMain.GetCurrentChildStateID() !=
                    LSEntityStateType.INACTIVATED &&
                    Parent.Behavior.StateMain.GetCurrentChildStateID() !=
                    LSEntityStateType.QTE_IDLE &&
                    Parent.Behavior.StateMain.GetCurrentChildStateID() !=
                    LSEntityStateType.AI_ENABLE &&
                    Parent.Behavior.StateMain.GetCurrentChildStateID() !=
                    LSEntityStateType.INIT)
                    return;

            // Decremented once per frame that reaches this point, so IsInAttackDelay turns false
            // after AttackInterval such frames.
            if (attackDelay > 0) attackDelay--;

            // Fixed order each frame: locomotion, intention, summon, swop, then the last-attacker
            // expiry.
            if (locomotionState != null)
            {
                locomotionState.Update();
            }

            if (intentionState != null)
            {
                intentionState.Update();
            }

            if (summon != null)
            {
                summon.Update();
            }
            
            if (swopMainState != null && game.GameModel.ENABLE_SWOPBUDDY)
            {
                swopMainState.Update();
            }

            if (bStartTargetLastAttacker)
                TargetLastAttacker();
        }

        /// <summary>
        /// Drops the helper states after base.Destroy; locomotionState and the target references
        /// are left as they are.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            intentionState = null;
            summon = null;
            swopMainState = null;
            useFleeSkillTrigger = null;
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        /// <summary>
        /// True when the current target lies inside the stored opportunity skill's range box.
        /// </summary>
        public bool IsTargetInOppoRange()
        {
            return CanSkillShot(m_OppoSkillID);
        }

        public bool IsTargetInPrimeRange()
        {
            return CanSkillShot(m_PrimeSkillID);
        }

        public bool IsTargetInNormalRange()
        {
            return CanSkillShot(m_NormalAttackID);
        }

        /// <summary>
        /// Looks up the level-1 template of the skill. The result is false when no template is
        /// found, when there is no target, or when the target is out of range.
        /// </summary>
        public bool CanSkillShot(int kSkillID)
        {
            var skillData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew fSkillData = null;

            if (skillData.GetSkillData(kSkillID, 1, ref fSkillData))
                if (CanShotTarget(fSkillData.m_nRangeMinX, fSkillData.m_nRangeMaxX,
                    fSkillData.m_nRangeMinY, fSkillData.m_nRangeMaxY))
                    return true;

            return false;
        }

        /// <summary>
        /// Tests the absolute X and Z distances to the target against a box widened by one pick
        /// cell on each side. The X maximum also grows by the target's Size_Cal in cells. With
        /// PickX 1000, Size_Cal 2 and X range 0..5000, the test range is 0..8000. With PickY 500
        /// and Y range 0..2000, the Z test is 0..2500. A target at 7500 X and 2000 Z passes.
        /// </summary>
        public bool CanShotTarget(int fRangeMinX, int fRangeMaxX, int fRangeMinY, int fRangeMaxY)
        {
            var targetEntity = GetTarget();

            if (targetEntity != null)
            {
                // Size_Cal counts grid cells, so it is turned into distance with PickX.
                fRangeMaxX += (int) targetEntity.Attribute.GetAttr(AttrID.Size_Cal) *
                              game.GroundPickManager.PickX;
                var pos = Parent.Transform.Pos;
                var posTarget = targetEntity.Transform.Pos;

                // Absolute values, so the side the target stands on does not matter.
                var disX = (int) LSMathUtil.Abs(pos.x - posTarget.x);
                var disZ = (int) LSMathUtil.Abs(pos.z - posTarget.z);

                fRangeMinX -= game.GroundPickManager.PickX;
                // Widening the minimum must not go below zero.
                if (fRangeMinX < 0) fRangeMinX = 0;
                fRangeMaxX += game.GroundPickManager.PickX;

                fRangeMinY -= game.GroundPickManager.PickY;
                if (fRangeMinY < 0) fRangeMinY = 0;
                fRangeMaxY += game.GroundPickManager.PickY;

                // Bounds are inclusive, and the skill's Y range is checked against the Z distance.
                if (disX >= fRangeMinX && disX <= fRangeMaxX && disZ >= fRangeMinY && disZ <= fRangeMaxY)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first position is kept while one is pending. A later call is ignored until
        /// SetNextPartPosNull clears the flag, and nothing is stored while the AI is disabled.
        /// </summary>
        public void SetNextPartPos(LSVector pos)
        {
            if (GetEnableAI())
            {
                if (!needGotoNextPart)
                {
                    nextPartPos = pos;
                    needGotoNextPart = true;
                }
            }
        }

        /// <summary>
        /// Clears the pending position only while the AI is enabled; when disabled, the old value
        /// stays.
        /// </summary>
        public void SetNextPartPosNull()
        {
            if (GetEnableAI())
            {
                nextPartPos = LSVector.Zero;
                needGotoNextPart = false;
            }
        }

        /// <summary>
        /// Checks one grid cell. A missing cell returns false with nFinalPos set to targetPos.
        /// Otherwise nFinalPos is the cell's position at destPos's height, and the result is true
        /// only if that point is inside the height bounds and not blocked.
        /// </summary>
        public bool GetPointCanGo(int nIndexX, int nIndexY, long deltaX, long deltaY,
            ref LSVector targetPos,
            ref LSVector destPos, out LSVector nFinalPos)
        {
            var fFinalPos = game.GroundPickManager.GetPointInfo(nIndexX, nIndexY);
            if (fFinalPos == null)
            {
                nFinalPos = targetPos;
                return false;
            }
            var t_pos = targetPos;
            t_pos = fFinalPos.vecPos;
            // Height comes from destPos, which callers pass as the entity's own position.
            t_pos.y = destPos.y;

            nFinalPos = LSVector.Zero + t_pos;

            long nHeight = 0;
            if (game.GroundPickManager.PointInBoundH(nFinalPos.x, nFinalPos.z, ref nHeight))
                if (!game.GroundPickManager.PointBeBlocked(ref nFinalPos))
                    return true;

            return false;
        }

        /// <summary>
        /// Tries up to four cells just outside the target's footprint, each size + 1 cells from the
        /// target's cell. First the X side picked by vInver, then the opposite X side, then the
        /// same pair along Z. With target cell i = 10, Size_Cal 2 and the entity not to the right,
        /// it tries i = 13 and then i = 7. The first usable cell is returned.
        /// </summary>
        public LSVector GetBrokenAttackPosition(LSVector fBestRange)
        {
            if (curTarget == null) return LSVector.Zero;
            var fGndInfo = game.GroundPickManager;
            // The Height attribute serves as the footprint's extent in cells along Z.
            var nHitCacheWidth = (int) curTarget.Attribute.GetAttr(AttrID.Size_Cal);
            var nHitCacheHeight = (int) curTarget.Attribute.GetAttr(AttrID.Height);
            var mypos = Parent.Transform.Pos;
            var TargetPos = curTarget.Transform.Pos;
            var finalPos = LSVector.Zero;
            // Strictly greater, so equal coordinates count as not inverted.
            var vInver = mypos.x - TargetPos.x > 0;
            var uInver = mypos.z - TargetPos.z > 0;
            var i = 0;
            var u = 0;
            int i_no_block = 0, u_no_block = 0;
            fGndInfo.PointToIndex(TargetPos, out i, out u);
            int i_memo = i, u_memo = u;

            long directionX_first = 0, directionX_second = 0; //0: 水平方向
            long directionY_first = 0, directionY_second = 0; //0: 垂直方向

            if (!vInver)
            {
                directionX_first = -fBestRange.x;
                i = i_memo + nHitCacheWidth + 1;
                i_no_block = i_memo - nHitCacheWidth - 1;
                directionX_second = fBestRange.x;
            }
            else
            {
                directionX_first = fBestRange.x;
                i = i_memo - nHitCacheWidth - 1;
                i_no_block = i_memo + nHitCacheWidth + 1;
                directionX_second = -fBestRange.x;
            }

            if (GetPointCanGo(i, u, directionX_first, 0, ref TargetPos, ref mypos, out finalPos))
            {
                return finalPos;
            }
            if (GetPointCanGo(i_no_block, u, directionX_second, 0, ref TargetPos, ref mypos, out finalPos))
            {
                return finalPos;
            }
            // Z candidates are tried only after both X cells fail, and they keep the target's
            // original column i_memo.
            if (!uInver)
            {
                directionY_first = -fBestRange.y;
                u = u_memo + nHitCacheHeight + 1;
                u_no_block = u_memo - nHitCacheHeight - 1;
                directionY_second = fBestRange.y;
            }
            else
            {
                directionY_first = fBestRange.y;
                u = u_memo - nHitCacheHeight - 1;
                u_no_block = u_memo + nHitCacheHeight + 1;
                directionY_second = -fBestRange.y;
            }
            if (GetPointCanGo(i_memo, u, 0, directionY_first, ref TargetPos, ref mypos, out finalPos))
            {
                return finalPos;
            }
            if (GetPointCanGo(i_memo, u_no_block, 0, directionY_second, ref TargetPos, ref mypos, out finalPos))
            {
                return finalPos;
            }
            // If all four fail, this holds whatever the last GetPointCanGo wrote: that cell's
            // position, or the target position if the cell was missing.
            return finalPos;
        }

        /// <summary> 
        /// 根据给定技能座位和范围计算出一个可攻击的站位
        /// bIsNeedFormatWalkBoundVec 给定的范围上的点是否需要调整一下 不必要需要
        /// </summary>
        public LSVector GetBestAttackPosition(LSVector fBestRange, bool bIsNeedFormatWalkBoundVec = true)
        {
            // Offsets the target's position toward the entity's side. X is the best X plus the
            // target's size in PickX units, and it is negated unless the entity is to the right; Y
            // is negated unless the entity is at greater Z, and goes into the Z component. With
            // best (3000, 1000), Size_Cal 2, PickX 1000, and the entity at smaller X and greater
            // Z, the offset is (-5000, 0, 1000).
            if (curTarget == null) return LSVector.Zero;
            var mypos = Parent.Transform.Pos;
            var targetPos = curTarget.Transform.Pos;
            var vInver = mypos.x - targetPos.x > 0; // inver = 0 position left
            var uInver = mypos.z - targetPos.z > 0; // 1 right
            long x = fBestRange.x + curTarget.Attribute.GetAttr(AttrID.Size_Cal) * game.GroundPickManager.PickX;
            long y = fBestRange.y;

            if (!vInver)
                x = -x;
            if (!uInver)
                y *= -1;
            // Height is the entity's own, not the target's.
            targetPos.y = mypos.y;
            if (bIsNeedFormatWalkBoundVec)
            {
                // When requested, the point is passed through FormatWalkBoundVec before it is
                // returned.
                return game.GroundPickManager.FormatWalkBoundVec(new LSVector(x, 0, y) + targetPos);
            }
            return new LSVector(x, 0, y) + targetPos;
        }

        /// <summary>
        /// 在技能表中获取技能的最佳攻击范围
        /// </summary>
        public bool GetSkillAttackBestRange(int kSkillID, out LSVector BestDis)
        {
            BestDis = LSVector.Zero;
            var skillData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew fSkillData = null;

            // Fills BestDis from the level-1 template and returns false, leaving Zero, when there
            // is none.
            if (skillData.GetSkillData(kSkillID, 1, ref fSkillData))
            {
                //最佳范围系数已被设置
                if (fSkillData.m_nRangeBestX != 0 && _minBestAttackDisRatio != 0
                                                  && _maxBestAttackDisRatio != 0)
                {
                    // Integer percentages of the maximum range. MaxX 10000 with ratios 50 and 80
                    // draws from Range(5000, 8000), which is then clamped into [MinX, MaxX]. Each
                    // call in this branch draws twice from GameRandom.
                    BestDis.x = Parent.EntityWorld.GameRandom.Range(
                        fSkillData.m_nRangeMaxX * _minBestAttackDisRatio / 100,
                        fSkillData.m_nRangeMaxX * _maxBestAttackDisRatio / 100);
                    if (BestDis.x < fSkillData.m_nRangeMinX) BestDis.x = fSkillData.m_nRangeMinX;
                    if (BestDis.x > fSkillData.m_nRangeMaxX) BestDis.x = fSkillData.m_nRangeMaxX;

                    BestDis.y = Parent.EntityWorld.GameRandom.Range(
                        fSkillData.m_nRangeMaxY * _minBestAttackDisRatio / 100,
                        fSkillData.m_nRangeMaxY * _maxBestAttackDisRatio / 100);
                    if (BestDis.y < fSkillData.m_nRangeMinY) BestDis.y = fSkillData.m_nRangeMinY;
                    if (BestDis.y > fSkillData.m_nRangeMaxY) BestDis.y = fSkillData.m_nRangeMaxY;
                }
                //最佳范围系数未被设置
                else
                {
                    // Midpoint of the range. MinX 2000 and MaxX 6000 give 4000.
                    BestDis.x = fSkillData.m_nRangeMinX
                                + (fSkillData.m_nRangeMaxX - fSkillData.m_nRangeMinX) / 2;
                    BestDis.y = fSkillData.m_nRangeMinY
                                + (fSkillData.m_nRangeMaxY - fSkillData.m_nRangeMinY) / 2;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 在技能表中获取技能的最小攻击范围
        /// </summary>
        public bool GetSkillAttackMinRange(int kSkillID, out LSVector minDis)
        {
            // Returns the raw level-1 minimums, with none of the pick-cell widening that
            // CanShotTarget applies.
            minDis = LSVector.Zero;
            var skillData = DataLayer.Instance.skillTplata;
            XplSkillTemplateNew.StructSkillTemplateNew fSkillData = null;

            if (skillData.GetSkillData(kSkillID, 1, ref fSkillData))
            {
                minDis.x = fSkillData.m_nRangeMinX;
                minDis.y = fSkillData.m_nRangeMinY;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scratch buffer reused by ChooseSkill, which clears it on every call; Overwrite copies it
        /// as well.
        /// </summary>
        private List<uint> CoundUseSkillList = new List<uint>(15);

        /// <summary>
        /// Gets candidate ids for the action type from the director, or the whole skill list when
        /// the director has none. It resolves each id to a skill and drops excluded kinds and
        /// skills that fail CheckFinalUsable. It then keeps those in range of the target
        /// (bAttackImm) or with level &gt; 0, and picks one uniformly with GameRandom. SKL_INVALID
        /// means nothing qualified or the entity has no LsSkill.
        /// </summary>
        public int ChooseSkill(bool bAttackImm, BehaviorActionType type = BehaviorActionType.PRIME)
        {
            var Sid = GlobleDefine.SKL_INVALID;
            CoundUseSkillList.Clear();
            if (Parent.LsSkill == null) return Sid;
            var director = Parent.Director;
            var curSkills = director.GetActionsSkillListByType(type);
            if (curSkills == null) curSkills = Parent.LsSkill.GetSkillList();
            var count = curSkills.Count;
            for (var i = 0; i < count; ++i)
            {
                var skill = Parent.LsSkill.GetSkill(curSkills[i]);
                if (skill == null)
                {
                    XplSkillTemplateNew.StructSkillTemplateNew sSkill = null;
                    SkillTemplateData skillData = DataLayer.Instance.skillTplata;
                    if (skillData.GetSkillData(curSkills[i], 1, ref sSkill))
                    {
                        // A configured Normal-kind id the entity does not own is mapped to its
                        // current normal skill.
                        if (sSkill.m_emType == eSkillKind.Normal) 
                            skill = Parent.LsSkill.GetSkill(Parent.LsSkill.GetNormalSkill());
                    }
                }

                if (skill == null && Parent.Talen != null)
                {
                    // Otherwise a talent can replace the configured id with the skill it changes
                    // into.
                    if (Parent.Talen.changeSkillDic.ContainsKey(curSkills[i]))
                    {
                        skill = Parent.LsSkill.GetSkill(Parent.Talen.changeSkillDic[curSkills[i]]);
                    }
                }
                if (skill != null)
                {
                    // These kinds, and all LSPassiveSkill instances, are never picked here.
                    if (skill.GetSkillKind() == eSkillKind.Passive ||
                        skill.GetSkillKind() == eSkillKind.Summon ||
                        skill.GetSkillKind() == eSkillKind.EquipSkill ||
                        skill.GetSkillKind() == eSkillKind.LocustFall ||
                        skill.GetSkillKind() == eSkillKind.LocustCircle ||
                        skill.GetSkillKind() == eSkillKind.DoubleA ||
                        skill.GetSkillKind() == eSkillKind.TripleA ||
                        skill.GetSkillKind() == eSkillKind.NormalAttackAddDamage ||
                        skill.GetSkillKind() == eSkillKind.ButterflyPalm ||
                        skill.GetSkillKind() == eSkillKind.BlackTigerExtraction ||
                        skill is LSPassiveSkill ||
                        !skill.CheckFinalUsable(false, false)) continue;

                    if (bAttackImm)
                    {
                        if (!CanShotTarget(skill.sSkill.m_nRangeMinX, skill.sSkill.m_nRangeMaxX,
                            skill.sSkill.m_nRangeMinY, skill.sSkill.m_nRangeMaxY))
                            continue;
                    }
                    else
                    {
                        if (!(skill.GetLevel() > 0)) continue;
                    }
                    CoundUseSkillList.Add((uint) skill.GetSkillID());
                }
            }
            if (CoundUseSkillList.Count > 0)
            {
                // The bound check means an index equal to Count is never used; Sid then stays
                // SKL_INVALID.
                var index = Parent.EntityWorld.GameRandom.Range(0, CoundUseSkillList.Count);
                if (index < CoundUseSkillList.Count)
                    Sid = (int) CoundUseSkillList[index];
            }
            return Sid;
        }

        /// <summary>
        /// Ticked by Update while bStartTargetLastAttacker is set. When the counter fires, it
        /// rearms the counter, stops the ticking and, if a last attacker is held, drops it together
        /// with the current target.
        /// </summary>
        public void TargetLastAttacker()
        {
            if (ClearTargetCounter.Update())
            {
                ClearTargetCounter.Reset(_targetLastAttackerTime);
                if (hasLastAttacker)
                {
                    hasLastAttacker = false;
                    curTarget = null;
                    oldOwnerID = -1;
                    lastAttacker = null;
                }

                bStartTargetLastAttacker = false;
            }
        }

        /// <summary>
        /// Restarts the countdown, so the last attacker stays targeted for another full
        /// _targetLastAttackerTime.
        /// </summary>
        public void ResetTargetLastAttacker()
        {
            ClearTargetCounter.Reset(_targetLastAttackerTime);
        }

        public void StartTargetLastAttacker()
        {
            bStartTargetLastAttacker = true;
        }

        /// <summary>
        /// Clears the event's return flag only while the AI is enabled.
        /// </summary>
        public void OnAttackSuc(object[] objArry)
        {
            if (!enable) return;

            if (enable) SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// objArry[0] is the hitting entity, replaced by its owner if any, and stored as
        /// lastAttacker before the alive and self checks. The target switches to it unless
        /// CheckCanSwitchTarget forbids it.
        /// </summary>
        public void OnBeAttack(object[] objArry)
        {
            if (!enable) return;
            if (LockTargetInSight) return;
            var temp = (LSEntity)objArry[0];
            if (temp == null) return;
            if (temp.Owner != null)
                temp = temp.Owner;
            lastAttacker = temp;
            if (lastAttacker == null || !lastAttacker.Attribute.IsAlive || lastAttacker == Parent)
                return;

            //AI挨打优先选择攻击者
            if (CheckCanSwitchTarget())
            {
                SetTargetAndReport(lastAttacker);
            }

            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Only GodBoss and LsGodBoss games refuse a switch, and only while the current target is
        /// alive; every other case allows it.
        /// </summary>
        public bool CheckCanSwitchTarget()
        {
            if (game.BattleSeedData.type == (int)GameType.GodBoss || game.BattleSeedData.type == (int)GameType.LsGodBoss)
            {
                if (curTarget != null && curTarget.Attribute.IsAlive)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears the return flag even when disabled. While enabled it counts lay hits until the
        /// director's DoBeAttackLayTimesSkill accepts the count, then starts again from 0.
        /// </summary>
        public void OnBeAttackLay()
        {
            SetDoEventReturnFlag(false);
            if (!enable) return;

            nBeAttackLayTimes++;
            if(Parent.Director.DoBeAttackLayTimesSkill(nBeAttackLayTimes))
            {
                nBeAttackLayTimes = 0;
            }
        }

        /// <summary>
        /// When the dead entity is the current target, the target is dropped and a new one is
        /// searched at once with RegisterTarget.
        /// </summary>
        public void OnSomeoneDie(object[] objArry)
        {
            if (!enable) return;
            var otherOne = (LSEntity) objArry[0];
            if (otherOne == curTarget)
            {
                curTarget = null;
                oldOwnerID = -1;
                RegisterTarget();
            }

            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// A null entity is ignored; otherwise the lock time is stored through SetTarget.
        /// </summary>
        public void OnLockTarget(LSEntity entityTag, int fLockTime)
        {
            if (!enable) return;
            if (entityTag != null)
                SetTargetAndReport(entityTag, fLockTime);
        }

        /// <summary>
        /// Enables the AI when contantDroped is true and disables it when false.
        /// </summary>
        public void OnPlayerContantDroped(bool contantDroped)
        {
            SetEnableAI(contantDroped);
        }

        /// <summary>
        /// Clearing first lets this run again on an existing map without Dictionary.Add throwing on
        /// duplicate keys.
        /// </summary>
        public void InitialTargetingMethod()
        {
            targetingMethodMap.Clear();
            targetingMethodMap.Add(0, PositionClosest);
            targetingMethodMap.Add(1, PositionFarthest);
            targetingMethodMap.Add(2, HpLowest);
            targetingMethodMap.Add(3, HpHighest);

            //确认切换目标时优先选择攻击上个目标的单位
            targetingMethodMap.Add(6, FindLastAttacker);
            targetingMethodMap.Add(7, PositionMoba3v3_Monster);
        }

        /// <summary>
        /// Toggles the behaviour tree and drops the target (kept if a last attacker is held). It
        /// then sets enable before sending ON_AI_ENABLE or ON_AI_DISABLE, so receivers already see
        /// the new value.
        /// </summary>
        public void SetEnableAI(bool bEnable)
        {
            if (Parent.AIBehaviorTree != null)
            {
                Parent.AIBehaviorTree.SetEnable(bEnable);
            }
            UnregisterTarget();
            enable = bEnable;
            if (bEnable)
            {
                ProcessMsg(MessageID.ON_AI_ENABLE);
                if(useFleeSkillTrigger != null) useFleeSkillTrigger.Active();
            }
            else
            {
                ProcessMsg(MessageID.ON_AI_DISABLE);
                if (useFleeSkillTrigger != null) useFleeSkillTrigger.Deactive();
            }
        }

        public bool GetEnableAI()
        {
            return enable;
        }

        /// <summary>
        /// FaceRight becomes false when the target's X is greater and true otherwise, including
        /// equal X.
        /// </summary>
        public void FaceTarget(bool bFace = true)
        {
            if (!bFace) return;

            var target = GetTarget();
            if (target != null)
            {
                if (Parent.Transform.Pos.x < target.Transform.Pos.x)
                {
                    Parent.Transform.FaceRight = false;
                }
                else
                {
                    Parent.Transform.FaceRight = true;
                }
            }
        }

        /// <summary>
        /// Not read-only: when no delay is running, it starts a new one and returns false. With
        /// AttackInterval 30, the first call returns false and later calls return true until Update
        /// has counted the delay down.
        /// </summary>
        public bool IsInAttackDelay()
        {
            if (attackDelay > 0)
            {
                return true;
            }

            ActiveAttackDelay();
            return false;
        }

        /// <summary>
        /// False without a target; otherwise true at _provokeDis or farther, by full vector
        /// magnitude.
        /// </summary>
        public bool IsInProvokeDis()
        {
            if (curTarget == null) return false;
            var range = LSVector.Magnitude(curTarget.Transform.Pos - Parent.Transform.Pos);
            return range >= _provokeDis;
        }

        /// <summary>
        /// False when the entity has no director.
        /// </summary>
        public bool IsRandomParry()
        {
            if (Parent.Director != null)
            {
                return Parent.Director.IsRandomParry();
            }

            return false;
        }

        public bool IsRandomParryCounter()
        {
            if (Parent.Director != null)
            {
                return Parent.Director.IsRandomParryCounter();
            }

            return false;
        }

        public void ActiveAttackDelay()
        {
            attackDelay = (int) Parent.Attribute.GetAttr(AttrID.AttackInterval);
        }

        public void OnUpdateTarget()
        {
            RegisterTarget();
        }

        /// <summary>
        /// Stores the entity's current normal skill id; false only without LsSkill.
        /// </summary>
        public bool PrepareNormalAttack()
        {
            if (Parent.LsSkill != null)
            {
                m_NormalAttackID = Parent.LsSkill.GetNormalSkill();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fallback chain: a PRIME skill in range, then any levelled PRIME skill, then any levelled
        /// REST skill. m_PrimeSkillID changes only on success.
        /// </summary>
        public bool PrepareRandomAttack()
        {
            var fSkill_d = ChooseSkill(true);
            if (fSkill_d == GlobleDefine.SKL_INVALID) fSkill_d = ChooseSkill(false);
            if (fSkill_d == GlobleDefine.SKL_INVALID) fSkill_d = ChooseSkill(false, BehaviorActionType.REST);

            if (fSkill_d == GlobleDefine.SKL_INVALID) return false;
            m_PrimeSkillID = fSkill_d;
            return true;
        }
        
        /// <summary>
        /// Director's timed action first, then the same fallbacks as PrepareRandomAttack. It
        /// returns 0 instead of SKL_INVALID when nothing is found, leaving m_PrimeSkillID
        /// unchanged.
        /// </summary>
        public int GetPrimeSkillAttack()
        {
            var fSkill_d = Parent.Director.GetStataTimeActionAttack(Parent);
            if (fSkill_d == GlobleDefine.SKL_INVALID) fSkill_d = ChooseSkill(false);
            if (fSkill_d == GlobleDefine.SKL_INVALID) fSkill_d = ChooseSkill(false, BehaviorActionType.REST);
            if (fSkill_d == GlobleDefine.SKL_INVALID) return 0;
            m_PrimeSkillID = fSkill_d;
            return fSkill_d;
        }

        /// <summary>
        /// Starts a combo only when none is running, a director exists and a prime skill is set.
        /// The combo data is kept until ResetCurComboData.
        /// </summary>
        public bool CheckComboAction()
        {
            if (m_curComboData != null)
                return false;
            if (Parent.Director == null)
                return false;

            if (m_PrimeSkillID == GlobleDefine.SKL_INVALID)
                return false;

            m_curComboData = Parent.Director.CheckComboAction(m_PrimeSkillID);
            return m_curComboData != null ? true : false;
        }

        public int GetCurComboSkillID()
        {
            int SkillID = GlobleDefine.SKL_INVALID;

            if (m_curComboData != null)
            {
                SkillID = m_curComboData.GetCurComboSkillID();
            }

            return SkillID;
        }

        /// <summary>
        /// Resets the combo data before dropping it, so CheckComboAction can start a new one.
        /// </summary>
        public void ResetCurComboData()
        {
            if (m_curComboData != null)
            {
                m_curComboData.Reset();
                m_curComboData = null;
            }

        }
        
        /// <summary>
        /// For PRIME, asks the director for a special attack first. Otherwise it takes the
        /// director's random pick, replacing it when it is unusable or out of range with an
        /// in-range skill of the type, then any levelled skill of the type, then a levelled REST
        /// skill. Only PRIME and OPPO store the result.
        /// </summary>
        public bool PrepareAttack(BehaviorActionType type)
        {
            var fSkill_d = GlobleDefine.SKL_INVALID;

            if (Parent.Director == null) return false;
            
            if(type == BehaviorActionType.PRIME)
            { 
                fSkill_d = Parent.Director.GetSpecialAttack(Parent, curTarget);  
            }

            if (fSkill_d == GlobleDefine.SKL_INVALID)
            {
                fSkill_d = Parent.Director.GetRandomAttack(type);
                var bCanSkillUse = CanSkillUse(fSkill_d) && CanSkillShot(fSkill_d);//封印状态会导致技能无效
                if (!bCanSkillUse) fSkill_d = ChooseSkill(true, type);
                if (fSkill_d == GlobleDefine.SKL_INVALID) fSkill_d = ChooseSkill(false, type); 
                if (fSkill_d == GlobleDefine.SKL_INVALID)
                {
                    fSkill_d = ChooseSkill(false, BehaviorActionType.REST);
                }
            }

            if (fSkill_d == GlobleDefine.SKL_INVALID) return false;
            switch (type)
            {
                case BehaviorActionType.PRIME:
                    m_PrimeSkillID = fSkill_d;
                    // Choosing a prime skill lifts the opportunity-strike lock.
                    _isOpportunityStrikeLocked = false;
                    break;
                case BehaviorActionType.OPPO:
                    // A locked opportunity strike fails without touching m_OppoSkillID.
                    if (_isOpportunityStrikeLocked) return false;
                    m_OppoSkillID = fSkill_d;
                    break;
            }

            return true;
        }

        /// <summary>
        /// The id must be in the configured skill list and resolve to a skill. Only LSActiveSkill
        /// instances are checked further with CheckFinalUsable; other skill types pass.
        /// </summary>
        public bool CanSkillUse(int kSkillID)
        {
            var sSkillData = Parent.LsSkill;
            if (sSkillData == null) return false;
            var skillList = sSkillData.GetSkillList();
            //若NPC未配置可以释放的技能则无法释放
            if (!skillList.Contains(kSkillID)) return false;
            var skill = sSkillData.GetSkill(kSkillID);
            if (skill == null) return false;
            var skimpl = skill as LSActiveSkill;
            if (skimpl != null && !skimpl.CheckFinalUsable(false, false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing.
        /// </summary>
        public virtual void PrepareAttackStateID(LSAI_State state)
        {
        }

        public virtual void ResetAttackStateID()
        {
        }

        /// <summary>
        /// The base always answers the engage-attack state.
        /// </summary>
        public virtual LSAI_State GetAttackStateID()
        {
            return LSAI_State.LSAI_Engage_Attack;
        }
        
        /// <summary>
        /// Rolls once, stores the roll in the intention state's randomParamDic under
        /// "EngageRandomEvent", and compares it with _standProp. With _standProp 60, a roll of 45
        /// gives Stand and a roll of 60 gives Provoke. It needs a non-null intention state.
        /// </summary>
        public virtual int GetEngageRandomEvent()
        {
            var standProb = Parent.EntityWorld.GameRandom.Range(0, 100);
            if (!intentionState.randomParamDic.ContainsKey("EngageRandomEvent"))
                intentionState.randomParamDic.Add("EngageRandomEvent", standProb);
            else
                intentionState.randomParamDic["EngageRandomEvent"] = standProb;
            if (_standProp > standProb)
                return LSAIMessage.LSAI_Engage_Stand;
            return LSAIMessage.LSAI_Engage_Provoke;
        }

        /// <summary>
        /// Returns the AI to its disabled start: disabled, unpaused, hit count equal to its minimum
        /// maximum, no target, no combo, and skill ids back to 0.
        /// </summary>
        public void Reset()
        {
            SetEnableAI(false);
            ResetAIPauseCount();
            ResetSkillMaxHitCounts();
            SetMaxSkillHitCounts();

            // Clears the target even when a last attacker is held, which UnregisterTarget inside
            // SetEnableAI skips.
            if (curTarget != null)
            {
                curTarget = null;
                oldOwnerID = -1;
            }

            if (locomotionState != null)
            {
                locomotionState.Reset();
            }

            if (swopMainState != null)
            {
                swopMainState.Reset();
            }

            if (ClearTargetCounter != null)
                ClearTargetCounter.Reset(_targetLastAttackerTime);
            ResetCurComboData();
            attackDelay = 0;
            lastAttacker = null;
            hasLastAttacker = false;
            _isStriking = false;
            m_OppoSkillID = 0;
            m_PrimeSkillID = 0;
            m_NormalAttackID = 0;
            bCheckStrikeEnable = false;
            _isOpportunityStrikeLocked = false;
            bStartTargetLastAttacker = false;
            m_fForceLockTargetTime = 0;
            bAttackOnce = false;
            bFirstGetTarget = true;
        }

        /// <summary>
        /// Kinds 3 and 4 get a pit intention in the PIT_AI_ENABLE state, and their action kind is
        /// cached first. Every other kind gets the default intention in AI_ENABLE.
        /// </summary>
        protected LSAIState CreatIntention()
        {
            if (Parent.Kind == 3 || Parent.Kind == 4)
            {
                strPitActionKind = Parent.Attribute.ActionKind;
                return new LSPitIntentionMainState(game, (int) LSEntityStateType.PIT_AI_ENABLE, null, this);
            }

            return new LSAIIntention_MainState(game, (int) LSEntityStateType.AI_ENABLE, null, this);
        }

        /// <summary>
        /// Returns the first enemy in sight in EntityList order, not the nearest one.
        /// </summary>
        private LSEntity GetDetectTarget()
        {
            LSEntity temp = null;
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.EntityList;
            for (var i = 0; i < detected.Count; i++)
                if (IsPresentEnemy(detected[i]))
                {
                    temp = detected[i];
                    break;
                }

            return temp;
        }

        /// <summary>
        /// For a target that is not null: it must be an enemy of Parent and within the SIGHT
        /// attribute by straight-line distance, inclusive. With SIGHT 30000, a target exactly 30000
        /// away counts.
        /// </summary>
        public bool IsPresentEnemy(LSEntity target)
        {
            if (target == null)
            {
                if (target != null && Parent.IsCharacter && target.IsCharacter)
                {
                }
                else
                {
                    if (target.IsMonster && target.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.INIT)
                    {
                    }
                    else
                    return false;
                }
            }
            //不是敌人的话不用继续判断了
            if (!Parent.EntityWorld.EntitySeekHelper.IsEnemy(target, Parent)) return false;
            var p1 = target.Transform.Pos;
            var p2 = Parent.Transform.Pos;

            var distance = LSVector.Distance(p1, p2);
            var visableRange = (int) Parent.Attribute.GetAttr(AttrID.SIGHT);
            //0为锁定视野距离为0代表视野无限
            if (visableRange == 0)
                return true;
            return distance <= visableRange;
        }

        /// <summary>
        /// A non-null target replaces the current one and its lock time without touching
        /// oldOwnerID. Null clears target, owner id and lock, and returns false.
        /// </summary>
        public bool SetTarget(LSEntity target,int fLockTime = 0)
        {
            if (target != null)
            {
                curTarget = target;
                m_fForceLockTargetTime = fLockTime;

                return true;
            }

            curTarget = null;
            oldOwnerID = -1;
            m_fForceLockTargetTime = 0;
            return false;
        }

        public LSEntity GetTarget()
        {
            return curTarget;
        }

        /// <summary>
        /// Returns true without searching when switching is blocked or a last attacker is held.
        /// Otherwise it runs the selected targeting delegate and returns whether that delegate set
        /// a target.
        /// </summary>
        public virtual bool RegisterTarget()
        {
            if (!CheckCanSwitchTarget())
            {
                return true;
            }
            else if (hasLastAttacker)
                return true;
            return targetingMethodMap[(int) targetingMethod].Invoke();
        }

        /// <summary>
        /// Unlike the parameterless overload, this skips CheckCanSwitchTarget.
        /// </summary>
        public virtual bool RegisterTarget(LSTargetingMethodType type)
        {
            if (hasLastAttacker)
                return true;
            return targetingMethodMap[(int)type].Invoke();
        }

        /// <summary>
        /// Leaves a held last attacker in place.
        /// </summary>
        public void UnregisterTarget()
        {
            if (hasLastAttacker)
                return;
            if (curTarget != null)
            {
                curTarget = null;
                oldOwnerID = -1;
            }
        }

        /// <summary>
        /// Sorts every entity by distance and takes the nearest enemy in sight. On the first
        /// acquisition, SetMaxSight removes the sight limit.
        /// </summary>
        private bool PositionClosestEntitys()
        {
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.EntityList;
            
            var listDictTarget = new List<KeyValuePair<int, LSEntity>>();
            foreach (var detectedTarget in detected)
            {
                // The cast truncates, so entities whose distances differ by less than one unit
                // fall back to the BuddyID and TemplateID tie-break.
                var tOpoV = (int)(detectedTarget.Transform.Pos - Parent.Transform.Pos).magnitude;
                var dict = new KeyValuePair<int, LSEntity>(tOpoV, detectedTarget);
                listDictTarget.Add(dict);
            }
            listDictTarget.Sort(SortTargetList);
            foreach (var item in listDictTarget)
            {
                var detectedTarget = item.Value;
                if (IsPresentEnemy(detectedTarget))
                {
                    {
                        curTarget = detectedTarget;
                        SetMaxSight();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same search over pits only.
        /// </summary>
        private bool PositionClosestPits()
        {
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.Pits;
            var listDictTarget = new List<KeyValuePair<int, LSEntity>>();
            foreach (var detectedTarget in detected)
            {
                var tOpoV = (int)(detectedTarget.Transform.Pos - Parent.Transform.Pos).magnitude;
                var dict = new KeyValuePair<int, LSEntity>(tOpoV, detectedTarget);
                listDictTarget.Add(dict);
            }
            listDictTarget.Sort(SortTargetList);
            foreach (var item in listDictTarget)
            {
                var detectedTarget = item.Value;
                if (IsPresentEnemy(detectedTarget))
                {
                    {
                        curTarget = detectedTarget;
                        SetMaxSight();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Pits are searched only when no entity qualifies, so a farther enemy entity wins over a
        /// nearer pit.
        /// </summary>
        private bool PositionClosest()
        {
            var find = PositionClosestEntitys();
            if (!find) find = PositionClosestPits();
            return find;
        }

        /// <summary>
        /// Runs once per reset. Non-pit entities set SIGHT to 0, which IsPresentEnemy treats as
        /// unlimited, so later searches no longer depend on range.
        /// </summary>
        private void SetMaxSight()
        {
            if (!bFirstGetTarget) return;
            bFirstGetTarget = false;
            if (Parent.IsPit) return;
            Parent.Attribute.SetAttr(AttrID.SIGHT, 0L);
        }

        private bool PositionFarthest()
        {
            return false;
        }

        private bool HpLowest()
        {
            return false;
        }

        private bool HpHighest()
        {
            return false;
        }

        private bool FindLastAttacker()
        {
            return false;
        }

        /// <summary>
        /// Like PositionClosest but without SetMaxSight. Its pit fallback takes the first enemy pit
        /// in list order and checks neither distance nor sight.
        /// </summary>
        private bool PositionMoba3v3_Monster()
        {
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.EntityList;
            var listDictTarget = new List<KeyValuePair<int, LSEntity>>();
            foreach (var detectedTarget in detected)
            {
                var tOpoV = (int)LSVector.Magnitude(detectedTarget.Transform.Pos - Parent.Transform.Pos);
                var dict = new KeyValuePair<int, LSEntity>(tOpoV, detectedTarget);
                listDictTarget.Add(dict);
            }
            listDictTarget.Sort(SortTargetList);
            foreach (var item in listDictTarget)
            {
                var detectedTarget = item.Value;
                if (IsPresentEnemy(detectedTarget))
                {
                    curTarget = detectedTarget;
                    return true;
                }
            }

            detected = ec.Pits;
            for (var i = 0; i < detected.Count; i++)
            {
                if (Parent.EntityWorld.EntitySeekHelper.IsEnemy(detected[i], Parent))
                {
                    curTarget = detected[i];
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Sorts broken items by distance and takes the nearest one that IsTargetInvaild accepts:
        /// alive, aimable and inside the height bounds. SetTargetAndReport then sets it again with
        /// lock time 0.
        /// </summary>
        public bool RegisterClosestBrokenItem()
        {
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.Brokens;
            var listDictTarget = new List<KeyValuePair<int, LSEntity>>();
            foreach (var detectedTarget in detected)
            {
                var tOpoV = (int)LSVector.Magnitude(detectedTarget.Transform.Pos - Parent.Transform.Pos);
                var dict = new KeyValuePair<int, LSEntity>(tOpoV, detectedTarget);
                listDictTarget.Add(dict);
            }
            listDictTarget.Sort(SortTargetList);
            foreach (var item in listDictTarget)
            {
                var detectedTarget = item.Value;
                if (IsTargetInvaild(detectedTarget))
                {
                    curTarget = detectedTarget;
                    SetTargetAndReport(curTarget, 0, true);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same search over dropped items.
        /// </summary>
        public bool RegisterClosestEquipOnGround()
        {
            var ec = Parent.EntityWorld.EntityCollection;
            var detected = ec.DropedItems;
            var listDictTarget = new List<KeyValuePair<int, LSEntity>>();
            foreach (var detectedTarget in detected)
            {
                var tOpoV = (int) LSVector.Magnitude(detectedTarget.Transform.Pos - Parent.Transform.Pos);
                var dict = new KeyValuePair<int, LSEntity>(tOpoV, detectedTarget);
                listDictTarget.Add(dict);
            }
            listDictTarget.Sort(SortTargetList);
            foreach (var item in listDictTarget)
            {
                var detectedTarget = item.Value;
                if (IsTargetInvaild(detectedTarget))
                {
                    curTarget = detectedTarget;
                    SetTargetAndReport(curTarget, 0, true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only for an alive, aimable target whose X and Z lie inside the ground's height
        /// bounds.
        /// </summary>
        public bool IsTargetInvaild(LSEntity Target)
        {
            if (!Target.Attribute.IsAlive) return false;
            if (!Target.Attribute.IsCanbeAimed()) return false;
            long fY = 0;
            return game.GroundPickManager.PointInBoundH(Target.Transform.Pos.x, Target.Transform.Pos.z, ref fY);
        }
        
        /// <summary>
        /// Moves the entity back to where PostInit found it and restarts it in the BORN state.
        /// </summary>
        public void ResetEntityBornPos()
        {
            Parent.Transform.SetPos((LSVector) bornPos);
            Parent.Behavior.StateMain.GotoSubState((int) LSEntityStateType.BORN);
        }

        /// <summary>
        /// Counter against m_nMaxSkillHitCount. RandomSkillMaxHitCounts starts it at 0, and
        /// SetMaxSkillHitCounts fills it up to the maximum.
        /// </summary>
        private int m_nSkillHitCount;
        public int m_nMaxSkillHitCount = 1;

        public void IncreaseSkillHitCounts()
        {
            m_nSkillHitCount++;
        }

        /// <summary>
        /// Makes the count equal to its maximum.
        /// </summary>
        public void SetMaxSkillHitCounts()
        {
            m_nSkillHitCount = m_nMaxSkillHitCount;
        }

        public int GetSkillHitCounts()
        {
            return m_nSkillHitCount;
        }
        
        /// <summary>
        /// Draws a new maximum between _attackNumMin and _attackNumMax and restarts the count at 0.
        /// With bounds 1 and 3, the maximum comes from GameRandom.Range(1, 3).
        /// </summary>
        public void RandomSkillMaxHitCounts()
        {
            m_nMaxSkillHitCount = Parent.EntityWorld.GameRandom.Range(_attackNumMin, _attackNumMax);
            m_nSkillHitCount = 0;
        }

        public void ResetSkillMaxHitCounts()
        {
            m_nSkillHitCount = 0;
            m_nMaxSkillHitCount = _attackNumMin;
        }
        
        /// <summary>
        /// Passes the target and lock time on to SetTarget.
        /// </summary>
        private void SetTargetAndReport(LSEntity target, int fLockTime = 0, bool bFromSelf = false)
        {
            SetTarget(target, fLockTime);
        }

        /// <summary>
        /// In GodBoss and LsGodBoss games the answer is always false. Elsewhere it is true when the
        /// target is a god or is protected or in protected time.
        /// </summary>
        public bool IsTargetGodOrProtected()
        {
            if (game.BattleSeedData.type == (int)GameType.GodBoss || (GameType)game.BattleSeedData.type == GameType.LsGodBoss)
            {
                return false;
            }

            if (curTarget == null) return false;
            if (curTarget.GodComp != null && curTarget.GodComp.IsGod()) return true;
            if (curTarget.CountProtectComp != null)
            {
                if (curTarget.CountProtectComp.IsProtect() || curTarget.CountProtectComp.IsInProtectedTime())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Orders by distance, then BuddyID, then TemplateID. List.Sort is not stable, so only
        /// candidates that tie on all three keys can come out in varying order.
        /// </summary>
        private int SortTargetList(KeyValuePair<int, LSEntity> target0, KeyValuePair<int, LSEntity> target1)
        {
            if (target0.Key < target1.Key)
            {
                return -1;
            }
            else if (target0.Key > target1.Key)
            {
                return 1;
            }
            else
            {
                if (target0.Value.BuddyID < target1.Value.BuddyID)
                {
                    return -1;
                }
                else if (target0.Value.BuddyID > target1.Value.BuddyID)
                {
                    return 1;
                }
                else
                {
                    if (target0.Value.TemplateID < target1.Value.TemplateID)
                    {
                        return -1;
                    }
                    else if (target0.Value.TemplateID > target1.Value.TemplateID)
                    {
                        return 1;
                    }
                    else
                        return 0;
                }
            }
        }

        /// <summary>
        /// Detaches the current intention state and builds the new one. An empty string or "0"
        /// gives the default; a known name is built by Activator with (game, AI_ENABLE, null,
        /// this), and Activator throws if that type lacks a matching constructor. The new state is
        /// then plugged in, initialised, and the entity gets RESET_AI_STATE.
        /// </summary>
        public void SetAIScript(string aiScript)
        {
            if (intentionState != null)
            {
                PullOutMsgPipe(intentionState);
            }
            if (string.IsNullOrEmpty(aiScript) || aiScript.Equals("0"))
            {
                intentionState = new LSAIIntention_MainState(game, (int)LSEntityStateType.AI_ENABLE, null, this);
            }
            else
            {
                if (dictAIScriptType != null && dictAIScriptType.ContainsKey(aiScript))
                {
                    intentionState =
                        Activator.CreateInstance(dictAIScriptType[aiScript], game,
                            (int)LSEntityStateType.AI_ENABLE, null, this) as LSAIState;
                    LSWalkToTargetAI walkToTarget = intentionState as LSWalkToTargetAI;
                    // Walk-to-target scripts receive the born parameters as their destination.
                    if (walkToTarget != null)
                        walkToTarget.SetParam(listBornParam);
                }
                else
                {
                    LSLog.LogError("skilllevel表 ChangeAction字段配置aiscript错误aiScript：" + aiScript);
                    // The intention state stays as it was: it goes back into the pipe without a
                    // second Init, which would register its messages twice.
                    PlugInMsgPipe(intentionState);
                    return;
                }
            }
            PlugInMsgPipe(intentionState);
            intentionState.Init();
            Parent.ProcessMsg(InternalMessageID.RESET_AI_STATE);
        }
        /// <summary>
        /// Adds nothing past the base version.
        /// </summary>
        public override void Overwrite_Custom(LSComponent other)
        {
            base.Overwrite_Custom(other);
            var Other = (LSAISystem)other;
        }

        /// <summary>
        /// Rebuilds obj from other, keeping the keys and looking each entity up by BuddyID in this
        /// world's EntityManager.
        /// </summary>
        public void Overwrite_SortedTargets(List<KeyValuePair<int, LSEntity>> obj, List<KeyValuePair<int, LSEntity>> other)
        {
            obj.Clear();
            for (int i = 0; i < other.Count; i++)
            {
                int Key = other[i].Key;
                LSEntity value = Parent.EntityWorld.EntityManager.GetEntityByBuddyid(other[i].Value.BuddyID);
                KeyValuePair<int, LSEntity> Value = new KeyValuePair<int, LSEntity>(Key, value);
                obj.Add(Value);
            }
        }

        /// <summary>
        /// Copies another AI's state into this one, once per restore pass. Nested states reuse an
        /// existing instance or create one, then copy into it. base.Overwrite and Overwrite_Custom
        /// run after the local fields.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) { return; }
            if (other is LSAISystem)
            {
                var Other = (LSAISystem)other;
                enable = Other.enable;
                pauseCount = Other.pauseCount;
                attackDelay = Other.attackDelay;
                bornTime = Other.bornTime;
                bornIdleTime = Other.bornIdleTime;
                bornPos = bornPos.Overwrite(Other.bornPos);
                if (Other.locomotionState == null)
                {
                    locomotionState = null;
                }
                else
                {
                    if (locomotionState == null)
                        locomotionState = new LSAILocomotionMainState();
                    locomotionState.Overwrite(Other.locomotionState);
                }
                if (Other.intentionState == null)
                {
                    intentionState = null;
                }
                else
                {
                    if (intentionState == null)
                        intentionState = Activator.CreateInstance(Other.intentionState.GetType()) as LSAIState;
                    intentionState.Overwrite(Other.intentionState);
                }
                if (Other.intentionMainStateCache == null)
                {
                    intentionMainStateCache = null;
                }
                else
                {
                    if (intentionMainStateCache == null)
                        intentionMainStateCache = Activator.CreateInstance(Other.intentionMainStateCache.GetType()) as LSAIState;
                    intentionMainStateCache.Overwrite(Other.intentionMainStateCache);
                }
                if (Other.summon == null)
                {
                    summon = null;
                }
                else
                {
                    if (summon == null)
                        summon = new LSAIEntitySummon();
                    summon.Overwrite(Other.summon);
                }
                if (Other.swopMainState == null)
                {
                    swopMainState = null;
                }
                else
                {
                    if (swopMainState == null)
                        swopMainState = new LSAISwopMainState();
                    swopMainState.Overwrite(Other.swopMainState);
                }
                if (Other.useFleeSkillTrigger == null)
                {
                    useFleeSkillTrigger = null;
                }
                else
                {
                    if (useFleeSkillTrigger == null)
                        useFleeSkillTrigger = new LSAIUseFleeSkillTrigger();
                    useFleeSkillTrigger.Overwrite(Other.useFleeSkillTrigger);
                }
                // targetingMethodMap is not copied; its delegates stay bound to this instance.
                targetingMethod = Other.targetingMethod;
                // Entity references go through SnapshotHelper.Overwrite_LSEntity with both the
                // current and the source value.
                lastAttacker = SnapshotHelper.Overwrite_LSEntity(lastAttacker, Other.lastAttacker);
                hasLastAttacker = Other.hasLastAttacker;
                curTarget = SnapshotHelper.Overwrite_LSEntity(curTarget, Other.curTarget);
                if (Other.dictAIScriptType == null)
                {
                    dictAIScriptType = null;
                }
                else
                {
                    if (dictAIScriptType == null)
                        dictAIScriptType = new Dictionary<string, System.Type>();
                    dictAIScriptType.Overwrite(Other.dictAIScriptType);
                }
                _restStandTime = Other._restStandTime;
                _restStandTimeRange = Other._restStandTimeRange;
                _wanderDistanceRange = Other._wanderDistanceRange;
                _engageStandTime = Other._engageStandTime;
                _engageStandTimeRange = Other._engageStandTimeRange;
                _engageApproachTimeOut = Other._engageApproachTimeOut;
                _primeTimeOut = Other._primeTimeOut;
                _targetLastAttackerTime = Other._targetLastAttackerTime;
                _approachDistMin = Other._approachDistMin;
                _approachDistMax = Other._approachDistMax;
                _approachOffsetMin = Other._approachOffsetMin;
                _approachOffsetMax = Other._approachOffsetMax;
                _oppoAttackProb = Other._oppoAttackProb;
                _needRunDistance = Other._needRunDistance;
                _primeAttackCheckCycle = Other._primeAttackCheckCycle;
                _beHitCounterProb = Other._beHitCounterProb;
                _oppoAttackCheckStartDelay = Other._oppoAttackCheckStartDelay;
                _oppoAttackCheckCycle = Other._oppoAttackCheckCycle;
                _needFollowDistance = Other._needFollowDistance;
                _attackNumMin = Other._attackNumMin;
                _attackNumMax = Other._attackNumMax;
                _standProp = Other._standProp;
                _provokeProp = Other._provokeProp;
                _standSelectTargetProp = Other._standSelectTargetProp;
                _provokeDis = Other._provokeDis;
                _approachMinTime = Other._approachMinTime;
                _approachMaxTime = Other._approachMaxTime;
                _approachWaitTime = Other._approachWaitTime;
                _useComboProb = Other._useComboProb;
                _pk_targetground_runaway_prob = Other._pk_targetground_runaway_prob;
                _useFleeSkillWhileBeHitDuration = Other._useFleeSkillWhileBeHitDuration;
                _minBestAttackDisRatio = Other._minBestAttackDisRatio;
                _maxBestAttackDisRatio = Other._maxBestAttackDisRatio;
                needGotoNextPart = Other.needGotoNextPart;
                nextPartPos = nextPartPos.Overwrite(Other.nextPartPos);
                if (Other.ClearTargetCounter == null)
                {
                    ClearTargetCounter = null;
                }
                else
                {
                    if (ClearTargetCounter == null)
                        ClearTargetCounter = new LSCounter();
                    ClearTargetCounter.Overwrite(Other.ClearTargetCounter);
                }
                strAIKind = Other.strAIKind;
                // Assigned by reference, so both instances hold the same list afterwards.
                listBornParam = Other.listBornParam;
                _isStriking = Other._isStriking;
                m_OppoSkillID = Other.m_OppoSkillID;
                m_PrimeSkillID = Other.m_PrimeSkillID;
                m_NormalAttackID = Other.m_NormalAttackID;
                bCheckStrikeEnable = Other.bCheckStrikeEnable;
                _isOpportunityStrikeLocked = Other._isOpportunityStrikeLocked;
                bStartTargetLastAttacker = Other.bStartTargetLastAttacker;
                m_fForceLockTargetTime = Other.m_fForceLockTargetTime;
                strPitActionKind = Other.strPitActionKind;
                bAttackOnce = Other.bAttackOnce;
                bFirstGetTarget = Other.bFirstGetTarget;
                m_nSkillHitCount = Other.m_nSkillHitCount;
                m_nMaxSkillHitCount = Other.m_nMaxSkillHitCount;
                LockTargetInSight = Other.LockTargetInSight;
                nBeAttackLayTimes = Other.nBeAttackLayTimes;
                if (Other.m_curComboData == null)
                {
                    m_curComboData = null;
                }
                else
                {
                    if (m_curComboData == null)
                        m_curComboData = new BehaviorComboData();
                    m_curComboData.Overwrite(Other.m_curComboData);
                }
                oldOwnerID = Other.oldOwnerID;
                targetIsGodRunaway = Other.targetIsGodRunaway;
                prime_immediateAction = Other.prime_immediateAction;
                if (Other.CoundUseSkillList == null)
                {
                    CoundUseSkillList = null;
                }
                else
                {
                    if (CoundUseSkillList == null)
                        CoundUseSkillList = new List<uint>();
                    CoundUseSkillList.Overwrite(Other.CoundUseSkillList);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        /// <summary>
        /// Parameterless target search; returns whether it set curTarget.
        /// </summary>
        public delegate bool TargetingMethod();
    }
}
