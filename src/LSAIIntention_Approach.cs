/*
 * Drives an AI entity toward its target as one intention sub-state. OnStateBegin picks or
 * re-registers a target and queues a slow walk to a randomized point beside it. OnUpdate then
 * reacts each update to the locomotion state's destination flags: while walking it may fire an
 * opportunity attack, monsters may switch to Provoke or re-walk, and failed paths branch into
 * Idle, Detour, DetourBehind, GetInPosition or CombatInPosition. Every random roll comes from
 * Parent.EntityWorld.GameRandom and is also stored in randomParamDic under a fixed key. Overwrite
 * copies each field from another instance of the same type.
 */
using System;
using GameData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIIntention_Approach : LSAIState
    {
        #region 类型注册====================
        #endregion
        #region 成员变量====================
        /// <summary>
        /// Counts OnUpdate calls since the state began or since the last re-walk; reaching
        /// fengageApproachTimeOut ends the approach with GetInPosition.
        /// </summary>
        private int fLastTime;
        private int fengageApproachTimeOut;
        /// <summary>
        /// Paces monster re-walks after the destination is reached; recreated in each OnStateBegin
        /// with _approachUpdateCount.
        /// </summary>
        protected GameData.LSCounter _approachUpdateCounter;
        /// <summary>
        /// Null when PrepareAttack failed in OnStateBegin, which switches off the opportunity
        /// attack check in OnUpdate for this run of the state.
        /// </summary>
        protected GameData.LSCounter _oppoTriggerCounter;
        /// <summary>
        /// Created once in OnStateInit and reset to the rolled fApproachTime on each OnStateBegin;
        /// its Update result decides between re-walking and moving to CombatInPosition.
        /// </summary>
        protected GameData.LSCounter _approachCounter;
        private int fApproachTime;
        /// <summary>
        /// Set while a monster waits near its target after a failed provoke roll, and cleared after
        /// the next re-walk; while true the Provoke branch cannot be taken.
        /// </summary>
        private bool bProvoke;
        /// <summary>
        /// 是否处于挑衅
        /// </summary>
        public bool Provoke
        {
            get { return bProvoke; }
            set { bProvoke = value; }
        } 
        /// <summary>
        /// The initial value is one and a half seconds of frames, for example 45 at LS_FRAME_RATE
        /// 30, but OnStateBegin overwrites it with AISystem._approachWaitTime before any use.
        /// </summary>
        private int _approachUpdateCount = LSDefine.LS_FRAME_RATE * 3 / 2;
        /// <summary>
        /// Taken from parameter[0] in OnStateBegin; when true the target is registered again on
        /// arrival, and on a broken walk that leads to CombatInPosition.
        /// </summary>
        private bool bNeedFindTarget = false;         
        #endregion
        #region 构造函数====================
        public LSAIIntention_Approach()
            : base()
        {
        }
        public LSAIIntention_Approach(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        #endregion
        #region 类型逻辑数据收集函数====================
        #endregion
        #region class自定义接口方法============
        #endregion
        #region State载入/卸载========================
        protected override void OnStateInit()
        {
            base.OnStateInit();
            // Made here rather than in OnStateBegin, so each begin only resets the existing
            // counter.
            _approachCounter = new GameData.LSCounter(0);
        }
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The roll is stored in randomParamDic with add-or-replace, so the dictionary keeps
            // just the latest value per key.
            fApproachTime = Parent.EntityWorld.GameRandom.Range(AISystem._approachMinTime, AISystem._approachMaxTime);
            if (!randomParamDic.ContainsKey("fApproachTime"))
            {
                randomParamDic.Add("fApproachTime", fApproachTime);
            }
            else
            {
                randomParamDic["fApproachTime"] = fApproachTime;
            }
            _approachCounter.Reset(fApproachTime);
            // The per-run flags are cleared before parameter is read, so a begin without parameter
            // starts with bNeedFindTarget false.
            bProvoke = false;
            fLastTime = 0;
            bNeedFindTarget = false;

            // When parameter is given its first element must be a bool, or the cast throws.
            if (parameter != null)
                bNeedFindTarget = (bool)parameter[0];

            _approachUpdateCount = AISystem._approachWaitTime;
            _approachUpdateCounter = new GameData.LSCounter(_approachUpdateCount);
            fengageApproachTimeOut = AISystem._engageApproachTimeOut;
            //自动攻击
            if (AISystem.PrepareAttack(GameData.BehaviorActionType.AIAction))
            {
                //间隔一段时间再检测进攻。
                _oppoTriggerCounter = new GameData.LSCounter(AISystem._oppoAttackCheckStartDelay);
                // Enables the opportunity attack check; OnStateEnd and a fired OppoAttack clear it
                // again.
                AISystem.bCheckStrikeEnable = true;
            }
            else
            {
                _oppoTriggerCounter = null;
            }


            //如果没有目标，寻找新的目标
            if (AISystem.GetTarget() == null || !AISystem.GetTarget().Attribute.IsAlive || game.GroundPickManager.PointBeBlocked(AISystem.GetTarget().Transform.Pos))
            {
                // A target that is missing, dead, or standing on a blocked point is replaced; if
                // none can be registered the intention falls back to Idle and no walk is queued.
                if (!AISystem.RegisterTarget())
                {
                    AISystem.IntentionState.GotoSubState((int)BehaviourData.LSAI_IState.Idle);
                    return;
                }
            }

            // The walk goes to GetApproachOffset at slow pace and is followed by UpdateEvent, the
            // same pairing used for each queued event in these states.
            AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, GetApproachOffset(), GameData.LSPace.Slow, 0, true);
            AISystem.LocomotionState.UpdateEvent();
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Keeps the opportunity attack flag from outliving this state.
            AISystem.bCheckStrikeEnable = false;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // One tick per update; at the timeout the count is zeroed and the state hands over to
            // GetInPosition.
            fLastTime++;
            if (fLastTime >= fengageApproachTimeOut)
            {
                GotoBrotherState((int)BehaviourData.LSAI_IState.GetInPosition);
                fLastTime = 0;
            }
            else
            {
                //释放普通技能
                if (_oppoTriggerCounter != null)
                {
                    // When the check counter fires it is rearmed with _oppoAttackCheckCycle, and a
                    // roll below _oppoAttackProb with the target in range starts OppoAttack with
                    // m_OppoSkillID. Example: with _oppoAttackProb 30, a roll of 12 attacks and a
                    // roll of 45 waits for the next cycle.
                    if (_oppoTriggerCounter.Update())
                    {
                        _oppoTriggerCounter.Reset(AISystem._oppoAttackCheckCycle);
                        int fCurRand = Parent.EntityWorld.GameRandom.Range(0, 100);
                        if (!randomParamDic.ContainsKey("_oppoAttackProb"))
                        {
                            randomParamDic.Add("_oppoAttackProb", fCurRand);
                        }
                        else
                        {
                            randomParamDic["_oppoAttackProb"] = fCurRand;
                        }
                        if (AISystem.bCheckStrikeEnable && fCurRand < AISystem._oppoAttackProb)
                        {
                            if (AISystem.IsTargetInOppoRange())
                            {
                                AISystem.IntentionState.GotoSubState((int)BehaviourData.LSAI_IState.OppoAttack, new object[] { AISystem.m_OppoSkillID });
                                // Cleared so no second opportunity attack is tried before
                                // OnStateBegin sets it again.
                                AISystem.bCheckStrikeEnable = false;
                                return;
                            }
                        }
                    }
                }

                // Destination flags are checked in a fixed order, reached, no way, unreachable,
                // break, and only the first true one is acted on in this update.
                if (AISystem.LocomotionState._isDestinationReached)
                {
                    //寻找目标
                    if (bNeedFindTarget)
                        AISystem.RegisterTarget();

                    //驱赶玩家
                    if (Parent.Kind == (int)CharacterKind.Monster || Parent.Kind == (int)CharacterKind.InteractiveMonster)
                    {
                        //默认不挑衅，达到执行时间后停止执行
                        bool isProvokeTime = _approachCounter.Update();

                        // This roll is drawn on every update where a monster has arrived, even
                        // while bProvoke already blocks the Provoke branch.
                        int iProp = Parent.EntityWorld.GameRandom.Range(0, 100);
                        if (!randomParamDic.ContainsKey("_provokeProp"))
                        {
                            randomParamDic.Add("_provokeProp", iProp);
                        }
                        else
                        {
                            randomParamDic["_provokeProp"] = iProp;
                        }

                        // Example: with _provokeProp 20, a roll of 7 within provoke distance goes
                        // to Provoke; a roll of 50 falls through to the wait-and-rewalk logic.
                        if (!bProvoke && iProp < AISystem._provokeProp && AISystem.IsInProvokeDis())
                        {
                            GotoBrotherState((int)BehaviourData.LSAI_IState.Provoke);
                        }
                        else
                        {
                            // While the approach counter reports false, the monster waits and
                            // re-walks on each _approachUpdateCounter cycle; once it reports true
                            // it moves to CombatInPosition.
                            if (!isProvokeTime)
                            {
                                bProvoke = true;
                                if (_approachUpdateCounter.Update())
                                {
                                    _approachUpdateCounter.Reset(_approachUpdateCount);
                                    // With no target the counter is already rearmed, so the next
                                    // re-walk attempt comes one full cycle later.
                                    if (AISystem.GetTarget() == null) return;
                                    //如果接近过程中目标出了范围，则重新靠近
                                    AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, GetApproachOffset(), GameData.LSPace.Slow, 0, true);
                                    AISystem.LocomotionState.UpdateEvent();
                                    // A re-walk restarts the timeout window and allows another
                                    // provoke roll.
                                    fLastTime = 0;
                                    bProvoke = false;
                                }
                            }
                            else
                            {
                                //否则移动到攻击状态
                                GotoBrotherState((int)BehaviourData.LSAI_IState.CombatInPosition);
                            }
                        }

                    }
                    //移动到攻击状态
                    else
                    {
                        // Entities of any other kind go straight to CombatInPosition on arrival.
                        GotoBrotherState((int)BehaviourData.LSAI_IState.CombatInPosition);
                    }
                }
                else if (AISystem.LocomotionState._isDestinationNoWay)
                {
                    // Passes true to Idle, unlike the fallback in OnStateBegin, which passes no
                    // parameter.
                    AISystem.IntentionState.GotoSubState((int)BehaviourData.LSAI_IState.Idle, new object[] { true });
                }
                else if (AISystem.LocomotionState._isDestinationUnreachable)
                {
                    //绕行
                    int fLinkRand = Parent.EntityWorld.GameRandom.Range(0, 100);
                    if (!randomParamDic.ContainsKey("ApproachToDetourRandom"))
                    {
                        randomParamDic.Add("ApproachToDetourRandom", fLinkRand);
                    }
                    else
                    {
                        randomParamDic["ApproachToDetourRandom"] = fLinkRand;
                    }
                    // Example: a roll of 25 picks DetourBehind and a roll of 75 picks Detour.
                    if (fLinkRand < 60)
                        GotoBrotherState((int)BehaviourData.LSAI_IState.DetourBehind);
                    else
                        GotoBrotherState((int)BehaviourData.LSAI_IState.Detour);
                }
                else if (AISystem.LocomotionState._isDestinationBreak)
                {
                    //按概率进入战位反击
                    int fCounterRand = Parent.EntityWorld.GameRandom.Range(0, 100);
                    if (!randomParamDic.ContainsKey("_beHitCounterProb"))
                    {
                        randomParamDic.Add("_beHitCounterProb", fCounterRand);
                    }
                    else
                    {
                        randomParamDic["_beHitCounterProb"] = fCounterRand;
                    }
                    // When the walk is broken, a roll below _beHitCounterProb goes to
                    // CombatInPosition; otherwise a second roll chooses among three states.
                    if (fCounterRand < AISystem._beHitCounterProb)
                    {
                        //如果遇到阻挡的情况下重新搜索目标
                        if (bNeedFindTarget)
                            AISystem.RegisterTarget();
                        GotoBrotherState((int)BehaviourData.LSAI_IState.CombatInPosition);
                    }
                    else
                    {
                        // Second roll, stored under its own key: above 60 gives DetourBehind, 31
                        // to 60 gives Detour, and 30 or less gives GetInPosition; for example 45
                        // picks Detour.
                        fCounterRand = Parent.EntityWorld.GameRandom.Range(0, 100);
                        if (!randomParamDic.ContainsKey("_beHitCounterProb1"))
                        {
                            randomParamDic.Add("_beHitCounterProb1", fCounterRand);
                        }
                        else
                        {
                            randomParamDic["_beHitCounterProb1"] = fCounterRand;
                        }
                        //40%的概率绕行
                        if (fCounterRand > 60)
                        {
                            GotoBrotherState((int)BehaviourData.LSAI_IState.DetourBehind);
                        }
                        else if (fCounterRand <= 60 && fCounterRand > 30)
                        {
                            GotoBrotherState((int)BehaviourData.LSAI_IState.Detour);
                        }
                        else
                        {
                            GotoBrotherState((int)BehaviourData.LSAI_IState.GetInPosition);
                        }
                    }
                }
            }
        }
        #endregion
        #region 生成时需要用到的方法====================
        #endregion
        #region 不可删除 用于写入每个自己的逻辑=========
        /// <summary>
        /// Picks a walk target near the current target, on the same side as this entity on both the
        /// x and z axes, and returns LSVector.Zero when there is no target. The x offset is rolled
        /// between _approachDistMin and _approachDistMax, the z offset between _approachOffsetMin
        /// and _approachOffsetMax.
        /// </summary>
        protected LSVector GetApproachOffset()
        {
            LSEntity target = AISystem.GetTarget();
            if (target == null) return LSVector.Zero;
            LSVector ownPos = Parent.Transform.Pos;
            LSVector tarPos = target.Transform.Pos;

            //原点位置，如果在目标的右上角则改为true，默认false值为负。
            bool dicX = (ownPos.x - tarPos.x) > 0 ? true : false;
            // Equal coordinates do not count as greater, so the offset on that axis becomes
            // negative.
            bool dicZ = (ownPos.z - tarPos.z) > 0 ? true : false;

            //正负1是方向
            int fX = Parent.EntityWorld.GameRandom.Range(AISystem._approachDistMin, AISystem._approachDistMax);
            int fZ = Parent.EntityWorld.GameRandom.Range(AISystem._approachOffsetMin, AISystem._approachOffsetMax);
            int fFinalX = fX;
            int fFinalZ = fZ;
            if (!dicX)
            {
                fFinalX = -fFinalX;
            }
            if (!dicZ)
            {
                fFinalZ = fFinalZ * -1;
            }
            // Giving the target point this entity's height makes offset share that height, so the
            // distance check below compares only x and z.
            tarPos.y = ownPos.y;
            LSVector offset = new LSVector(fFinalX, 0, fFinalZ) + tarPos;

            //当三维距离很近时，重新算偏移偏移取最大值或最小值
            int dis = (int)LSVector.Magnitude(offset - ownPos);
            // Example: target at x 0, z 0, self at x 260, z 60, distMin 200, distMax 400, rolls fX
            // 250 and fZ 50; offset (250, 50) is about 14 away, below 100, so x moves halfway to
            // the farther bound: 250 is nearer 200, giving (250+400)/2 = 325. z keeps its rolled,
            // already signed value.
            if (dis < 100)
            {
                if (LSMathUtil.Abs(fX - AISystem._approachDistMin) < LSMathUtil.Abs(fX - AISystem._approachDistMax))
                {
                    fFinalX = (fX + AISystem._approachDistMax) / 2;
                }
                else
                {
                    fFinalX = (fX + AISystem._approachDistMin) / 2;
                }

                if (!dicX)
                {
                    fFinalX = -fFinalX;
                }
                offset = new LSVector(fFinalX, 0, fFinalZ) + tarPos;
            }

            long tarH = 0;
            //常态的port地图执行，判断新目的地是否在地图外或被阻挡
            if (!game.GroundPickManager.PointInBoundH(offset.x, offset.z, ref tarH))
            {
                // If the point is outside GroundPickManager.PointInBoundH, both axes fall back to
                // their minimum offsets with the same signs; this fallback point is not checked
                // again.
                fFinalX = AISystem._approachDistMin;
                fFinalZ = AISystem._approachOffsetMin;
                if (!dicX)
                {
                    fFinalX = -fFinalX;
                }
                if (!dicZ)
                {
                    fFinalZ = fFinalZ * -1;
                }
                offset = new LSVector(fFinalX, 0, fFinalZ) + tarPos;
            }
            return offset;
        }
        #endregion
        #region 生成时需要用到的方法====================
        /// <summary>
        /// Copies state from another instance for a snapshot and skips everything when
        /// LSBase.HasOverwrite(this) is true. Counters are copied into existing objects or new
        /// ones, and a null source counter nulls the local one; the base and custom overwrites run
        /// afterward even when other is a different type.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSAIIntention_Approach) { LSAIIntention_Approach src = other as LSAIIntention_Approach;
                fLastTime = src.fLastTime;
                _approachUpdateCount = src._approachUpdateCount;
                fengageApproachTimeOut = src.fengageApproachTimeOut;
                do {
                    if (src._approachUpdateCounter == null) { _approachUpdateCounter = null; break; }
                    if (_approachUpdateCounter == null) _approachUpdateCounter = new GameData.LSCounter();
                    _approachUpdateCounter.Overwrite(src._approachUpdateCounter);
                } while (false);
                do {
                    if (src._oppoTriggerCounter == null) { _oppoTriggerCounter = null; break; }
                    if (_oppoTriggerCounter == null) _oppoTriggerCounter = new GameData.LSCounter();
                    _oppoTriggerCounter.Overwrite(src._oppoTriggerCounter);
                } while (false);
                do {
                    if (src._approachCounter == null) { _approachCounter = null; break; }
                    if (_approachCounter == null) _approachCounter = new GameData.LSCounter();
                    _approachCounter.Overwrite(src._approachCounter);
                } while (false);
                bNeedFindTarget = src.bNeedFindTarget;
                fApproachTime = src.fApproachTime;
                bProvoke = src.bProvoke; }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
