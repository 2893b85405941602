/*
 * Moves an AI entity to the best range for its opportunity skill and hands over to OppoCharge once
 * the target is in range. OnStateBegin ensures a live target, then either queues a walk at Defense
 * pace to the position from GetBestAttackPosition or goes straight to DetourBehind when
 * PrepareAttack fails. OnUpdate runs two counters: chargeCounter sends the state to BackAway after
 * MAX_CHARGE_TIME, and _chargeUpdateCounter rechecks range and destination flags once per
 * _chargeUpdateCount updates.
 */
using System;
using GameData;
using BehaviourData;
using libLockstep;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSAIIntention_Charge : LSAIState
    {
        #region 类型注册====================
        #endregion
        #region 构造函数====================
        public LSAIIntention_Charge()
            : base()
        {
        }
        public LSAIIntention_Charge(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }
        #endregion
        #region 成员变量====================
        //位置更新计时器
        protected GameData.LSCounter _chargeUpdateCounter;
        /// <summary>
        /// Created once in OnStateInit and reset to MAX_CHARGE_TIME at each begin and each time it
        /// fires.
        /// </summary>
        protected GameData.LSCounter chargeCounter;
        /// <summary>
        /// Two seconds of frames, for example 60 at Config.FRAME_RATE 30.
        /// </summary>
        private readonly int MAX_CHARGE_TIME = 2 * Config.FRAME_RATE;
        protected readonly int _chargeUpdateCount = Config.FRAME_RATE;
        /// <summary>
        /// Filled by GetSkillAttackBestRange for m_OppoSkillID and passed to GetBestAttackPosition.
        /// </summary>
        protected LSVector SkillBestRange;
        #endregion
        #region 类型逻辑数据收集函数====================
        #endregion
        #region class自定义接口方法============
        #endregion
        #region State载入/卸载========================
        //需要克隆的数据在这里传输
        protected override void OnStateInit()
        {
            base.OnStateInit();
            chargeCounter = new GameData.LSCounter(0);
        }
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            chargeCounter.Reset(MAX_CHARGE_TIME);
            // A new counter per begin, made before the target check so it exists even when no
            // target is found; OnUpdate uses it without a null check, so OnStateBegin must run
            // first.
            _chargeUpdateCounter = new GameData.LSCounter(_chargeUpdateCount);
            if ((AISystem.GetTarget() == null || !AISystem.GetTarget().Attribute.IsAlive))
            {
                // With no target to register the state stays without a walk, and OnUpdate keeps
                // running its counters.
                if (!AISystem.RegisterTarget())
                    return;
            }
            //走到最佳攻击距离，看技能是否存在
            if (AISystem.PrepareAttack(GameData.BehaviorActionType.AIAction))
            {
                AISystem.GetSkillAttackBestRange(AISystem.m_OppoSkillID, out SkillBestRange);
                AISystem.LocomotionState.AddWalkEvent((int)LocomotionMsgCode.NewWalk, AISystem.GetBestAttackPosition(SkillBestRange, true), GameData.LSPace.Defense, 0, true);
                AISystem.LocomotionState.UpdateEvent();
            }
            else
            {
                GotoBrotherState((int)LSAI_IState.DetourBehind);
            }
        }
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (chargeCounter != null)
            {
                // No return follows the BackAway switch, so the periodic check below can still run
                // in the same update and switch state again.
                if (chargeCounter.Update())
                {
                    chargeCounter.Reset(MAX_CHARGE_TIME);
                    GotoBrotherState((int)LSAI_IState.BackAway);
                }
            }
            if (_chargeUpdateCounter.Update())
            {
                _chargeUpdateCounter.Reset(_chargeUpdateCount);
                //如果当前目标已经进入最大进攻范围的一半，则检查进攻
                if (AISystem.IsTargetInOppoRange())
                {
                    GotoBrotherState((int)LSAI_IState.OppoCharge, new object[] { AISystem.m_OppoSkillID });
                }
                else
                {
                    //目的地发生了变化或者进入未知状态---之所以会出现未知情况是因为客户端比服务端快了好几帧
                    if (AISystem.LocomotionState._isDestinationReached || AISystem.LocomotionState._isDestinationUnreachable || AISystem.LocomotionState._isDestinationBreak)
                    {
                        // Reached, unreachable and break all lead to DetourBehind, while no way
                        // sends the intention state to Idle with true.
                        GotoBrotherState((int)LSAI_IState.DetourBehind);
                    }
                    else if (AISystem.LocomotionState._isDestinationNoWay)
                    {
                        AISystem.IntentionState.GotoSubState((int)LSAI_IState.Idle, new object[] { true });
                    }
                    //目的地不可达的时候什么事都不做，维持操作状态跑到达最佳点停止更新
                    else
                    {
                        // Otherwise, while still walking, a lost or dead target is replaced; if
                        // none can be registered nothing else happens in this cycle.
                        if ((AISystem.GetTarget() == null || !AISystem.GetTarget().Attribute.IsAlive))
                        {
                            if (!AISystem.RegisterTarget())
                                return;
                        }
                    }
                }
            }
        }
        #endregion
        #region 生成时需要用到的方法====================
        /// <summary>
        /// Mirrors both counters, nulls included, and SkillBestRange from another Charge instance
        /// before the base and custom overwrites.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSAIIntention_Charge) { LSAIIntention_Charge src = other as LSAIIntention_Charge;
                do {
                    if (src._chargeUpdateCounter == null) { _chargeUpdateCounter = null; break; }
                    if (_chargeUpdateCounter == null) _chargeUpdateCounter = new GameData.LSCounter();
                    _chargeUpdateCounter.Overwrite(src._chargeUpdateCounter);
                } while (false);
                do {
                    if (src.chargeCounter == null) { chargeCounter = null; break; }
                    if (chargeCounter == null) chargeCounter = new GameData.LSCounter();
                    chargeCounter.Overwrite(src.chargeCounter);
                } while (false);
                SkillBestRange = GameData.GameDataExtension.Overwrite(SkillBestRange, src.SkillBestRange); }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        #endregion
    }
}
