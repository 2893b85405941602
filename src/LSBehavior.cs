/*
 * Drives one battle entity's behavior in the lockstep simulation: it plays actings (skill, hit and
 * scripted animation sequences), moves the entity between states, and turns incoming hits into
 * facing changes and hit reactions. Most state lives in the entity's LSBehaviorComponentData,
 * which Init creates and which the BehaviorData, StateMain and StateEntrance getters then cache. A
 * hit flows from BeAttack_Common through OperateDirection, which sets facing and picks a hit
 * acting, into BeAttack, which plays that acting and enters the matching hit state. Each lockstep
 * Update advances the current acting, the explore timer, the behavior systems, the skill abilities
 * and then every registered state. Init must run before the other members, and AttachToWorld and
 * DetachFromWorld hook and unhook the per-render-frame visual update.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameData;
using static GameData.XplActTemplate;
using static GameData.XplCommon;
using Global;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// Base behavior logic component; the virtual hooks below (StartBerserk, CheckHasPickDropItem,
    /// CheckReviveTeamMate, CheckCanActivePit and others) return neutral defaults here, so derived
    /// behaviors change them by overriding.
    /// </summary>
    public class LSBehavior : LSLogicComponent
    {
        public delegate void Delegate_OnStuckFinished();
        public Delegate_OnStuckFinished OnStuckFinished = null;

        #region 属性

        /// <summary>
        /// Cached reference to the entity's component data; marked IgnoreSnapshot, so it is left
        /// out of snapshot copying and is re-fetched from the entity by the BehaviorData getter
        /// whenever it is null.
        /// </summary>
        [IgnoreSnapshot]
        LSBehaviorComponentData behaviorData;
        /// <summary>
        /// Lazily resolves the component data from Parent on first read and reuses it afterwards;
        /// Init stores the data in the entity's array before anything reads this property.
        /// </summary>
        public LSBehaviorComponentData BehaviorData
        {
            get
            {
                if (null == this.behaviorData)
                {
                    this.behaviorData = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData);
                }

                return this.behaviorData;
            }
        }

        /// <summary>
        /// Removes whatever is registered under stateType before adding, so adding a second state
        /// for the same type replaces the first.
        /// </summary>
        protected void AddEntityState(LSStateType stateType, LSState entityState)
        {
            this.RemoveEntityState(stateType);
            this.BehaviorData.AddEntityState(stateType, entityState);
        }

        protected void RemoveEntityState(LSStateType stateType)
        {
            this.BehaviorData.RemoveEntityState(stateType);
        }

        /// <summary>
        /// The manager of behavior systems: created in InitBehaviorSystem, ticked in Update,
        /// visually updated in OnVisualUpdate, destroyed in Destroy and copied across in Overwrite;
        /// unlike the cached references it is not marked IgnoreSnapshot.
        /// </summary>
        protected BehaviorSystemManager behaviorLogicManager;
        /// <summary>
        /// Cached main state machine, filled on first read of StateMain; nearly every state change
        /// in this class goes through it.
        /// </summary>
        [IgnoreSnapshot]
        LSEntityMainState stateMain = null;

        public LSEntityMainState StateMain
        {
            get
            {
                if (null == stateMain)
                {
                    stateMain = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).StateMain;
                }

                return stateMain;
            }
        }
        /// <summary>
        /// Unlike StateMain and StateEntrance this is not cached; each read looks the component
        /// data up again.
        /// </summary>
        public LSEntityMainState StateHeroSpecial
        {
            get
            {
                return Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).StateHeroSpecial;
            }
        }

        /// <summary>
        /// Cached entrance state, filled on first read of StateEntrance the same way as stateMain.
        /// </summary>
        [IgnoreSnapshot]
        LSEntityEntranceState stateEntrance = null;
        /// <summary>
        /// On reuse from the pool the component data is reinitialised with the pool parameter and
        /// any skill effects still listed from the previous user are removed.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            BehaviorData.InitOnGetFromPool(param);
            StopSkillEff();
        }
        /// <summary>
        /// On return to the pool the data is reset and every tracked skill effect is removed, so no
        /// effect stays on screen attached to a recycled entity.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            BehaviorData.ResetOnRecycleByPool();
            StopSkillEff();
        }
        public LSEntityEntranceState StateEntrance
        {
            get
            {
                if (null == stateEntrance)
                {
                    stateEntrance = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).StateEntrance;
                }

                return stateEntrance;
            }
        }

        /// <summary>
        /// InLay, InBounce and InTrappedForHelp are plain pass-throughs to the component data;
        /// OperateDirection and DoBeHitProtect read InLay and InBounce to choose hit actions.
        /// </summary>
        public bool InLay
        {
            get { return BehaviorData.InLay; }
            set { BehaviorData.InLay = value; }
        }

        public bool InBounce
        {
            get { return BehaviorData.InBounce; }
            set { BehaviorData.InBounce = value; }
        }

        /// <summary>
        /// True while the YingZhi restricted timer is above zero; false when the entity has no
        /// restricted data. Update reads this to skip state updates while halted.
        /// </summary>
        public bool Halt
        {
            get
            {
                BehaviorData_Restricted data = Parent.BehaviorData.GetBehaviorData<BehaviorData_Restricted>(BehaviorDataType.BehaviorData_Restricted);
                if (null != data)
                {
                    if (data.RestrictedTimeList[(int)ERestricted.YingZhi] > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same test as Halt but for the LiXiang timer; false when there is no restricted data.
        /// </summary>
        public bool Stun
        {
            get
            {
                BehaviorData_Restricted data = Parent.BehaviorData.GetBehaviorData<BehaviorData_Restricted>(BehaviorDataType.BehaviorData_Restricted);
                if (null != data)
                {
                    if (data.RestrictedTimeList[(int)ERestricted.LiXiang] > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool InTrappedForHelp
        {
            get { return BehaviorData.InTrappedForHelp; }
            set { BehaviorData.InTrappedForHelp = value; }
        }

        /// <summary>
        /// The setter also writes the value onto the prediction entity's behavior when one exists,
        /// keeping the predicted copy in step with the logic entity.
        /// </summary>
        public bool InBackLash
        {
            get { return BehaviorData.InBackLash; }
            set
            {
                BehaviorData.InBackLash = value;
                if (Parent.PredictEntity != null)
                {
                    Parent.PredictEntity.Behavior.InBackLash = value;
                }
            }
        }

        /// <summary>
        /// Same mirroring to the prediction entity as InBackLash.
        /// </summary>
        public bool InSleeping
        {
            get { return BehaviorData.InSleeping; }
            set
            {
                BehaviorData.InSleeping = value;
                if (Parent.PredictEntity != null)
                {
                    Parent.PredictEntity.Behavior.InSleeping = value;
                }
            }
        }

        /// <summary>
        /// Mirrored to the prediction entity as well; DoHitAction and SetBehitActing set it to the
        /// hit-back flag of the latest hit.
        /// </summary>
        public bool bBackBeHit
        {
            get { return BehaviorData.BBackBeHit; }
            set
            {
                BehaviorData.BBackBeHit = value;
                if (Parent.PredictEntity != null)
                {
                    Parent.PredictEntity.Behavior.bBackBeHit = value;
                }
            }
        }

        /// <summary>
        /// Looked up on every read: null when the entity has no skill logic component or no current
        /// skill, otherwise the current skill's level data. GetAttackPower and DischargeMissile
        /// depend on this null case.
        /// </summary>
        public SkillLevelBaseData CurSkillLevelBaseData
        {
            get
            {
                LSSkillLogicComponent skillLogic = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                if (null != skillLogic && null != skillLogic.baseSkill)
                {
                    return skillLogic.baseSkill.LeveBaseData;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same lookup as CurSkillLevelBaseData, returning the current skill's per-level dynamic
        /// data or null.
        /// </summary>
        public DynamicSkillDataByLevel CurSkillDataByLevel
        {
            get
            {
                LSSkillLogicComponent skillLogic = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                if (null != skillLogic && null != skillLogic.baseSkill)
                {
                    return skillLogic.baseSkill.SkillDataByLevel;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Setting this broadcasts the first-hit event with the new value, but only for the local
        /// player; other entities just store it.
        /// </summary>
        public bool BeHitState
        {
            get { return BehaviorData.BeHitState; }
            set
            {
                BehaviorData.BeHitState = value;
                if (Parent.IsLocalPlayer)
                    this.Broadcast(DgMsgID.LSBussinessMsg_FirstHitEvent, value);
            }
        }

        public bool isLockPath
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region init

        /// <summary>
        /// Order matters: the component data is created and stored in the entity's array before
        /// InitBehaviorData and InitBehaviorSystem run, because the BehaviorData getter reads it
        /// from that array. The message registrations route catch release, target-only damage,
        /// combo increases, attack success and the forbid-escape messages to the handlers in this
        /// class.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            LSBehaviorComponentData t = new LSBehaviorComponentData();
            t.Init(game, Parent);
            Parent.EntityComponentDataArr[(int)ComponentDataType.LSBehaviorComponentData] = t;
            InitBehaviorData();
            InitBehaviorSystem();
            RegisterMsg((int)DGBehaviorEvent.AttackCatch, CatchRelease);
            RegisterMsg<bool>((int)DGBehaviorEvent.DamageTargetOnly, OnDamageTargetOnly);
            RegisterMsg<int>((int)DGBehaviorEvent.ComboTimesIncrease, OnComboTimesIncrease);
            RegisterMsg<LSHitContext>((int)DGEvent.DA_AttackSuc, OnAttackSuc);
            RegisterMsg<LSEntity, int>((int)DGBehaviorEvent.OB_ForbidEscape, OnSufferedForbidEscape);
            RegisterMsg<LSEntity>((int)DGBehaviorEvent.OB_ForbidEscape_Target, OnForbidEscapeTarget);
            RegisterMsg<LSEntity>((int)DGBehaviorEvent.OB_FinishForbidEscape, OnSourceFinishForbidEscape);
            StopSkillEff();
        }

        /// <summary>
        /// Remembers the BuddyID of the entity just hit successfully, then calls
        /// SetDoEventReturnFlag(false) as the other message handler here does.
        /// </summary>
        public void OnAttackSuc(LSHitContext context)
        {
            BehaviorData.attackTargetBuddyId = context.target.BuddyID;
            SetDoEventReturnFlag(false);
        }

        public virtual void InitBehaviorData()
        {

        }

        /// <summary>
        /// Each call builds a fresh manager bound to this game and entity; derived classes can
        /// override it to set up their own systems.
        /// </summary>
        public virtual void InitBehaviorSystem()
        {
            this.behaviorLogicManager = new BehaviorSystemManager();
            this.behaviorLogicManager.Init(this.game, Parent);
        }

        /// <summary>
        /// Resets the slow-down and acceleration data, then sends the main state machine to
        /// sub-state 2.
        /// </summary>
        public void Reset()
        {
            BehaviorData_SlowDown data = BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.BehaviorData_LimitMoveSpeed);
            data.Reset();
            StateMain.GotoSubState(2);
        }

        /// <summary>
        /// Subscribes OnVisualUpdate to the framework's visual tick; DetachFromWorld removes it.
        /// Attaching twice without detaching would add the handler twice and run visual updates
        /// twice per render frame.
        /// </summary>
        public override void AttachToWorld()
        {
            base.AttachToWorld();
            if (game != null && game.lsFramework != null)
                game.lsFramework.OnVisualUpdate += OnVisualUpdate;
        }

        public virtual void StartBerserk()
        {
        }

        public virtual void StopBerserk()
        {
        }

        public virtual int GetBerserkKeepTime()
        {
            return 0;
        }

        public virtual bool CheckHasPickDropItem()
        {
            return false;
        }

        public virtual bool CheckReviveTeamMate()
        {
            return false;
        }

        public virtual void DoPushItem()
        {
        }

        public virtual bool CheckCanActivePit(LSEntity entity)
        {
            return false;
        }
        public override void PostInit()
        {
            base.PostInit();
        }

        /// <summary>
        /// True while the current count of down attacks is below the maximum; for example with a
        /// maximum of 3, after three calls to AddBeDownAttackedNum it returns false until
        /// ClearBeDownAttackedNum sets the count back to 0.
        /// </summary>
        public bool bCanBeDownAttacked()
        {
            return BehaviorData.nCurBeDownAttackedNum < behaviorData.nMaxBeDownAttackedNum;
        }

        /// <summary>
        /// BeAttack_Common calls this once per hit whose skill sort is SS_FALLATTACK.
        /// </summary>
        public void AddBeDownAttackedNum()
        {
            BehaviorData.nCurBeDownAttackedNum++;
        }

        public void ClearBeDownAttackedNum()
        {
            BehaviorData.nCurBeDownAttackedNum = 0;
        }

        #endregion

        /// <summary>
        /// 加速动画
        /// </summary>
        /// <param name="durate"></param>
        /// <param name="speed"></param>
        public void BehitAccAnim(int durate, int speed)
        {
            // Hands the duration and speed to the slow-down behavior data, which owns both slowing
            // and accelerating the hit animation.
            BehaviorData_SlowDown data = Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.BehaviorData_LimitMoveSpeed);
            data.BehitAccAnim(durate, speed);
        }

        /// <summary>
        /// Does nothing when the entity has no slow-down data; otherwise the data applies the slow
        /// speed for the given duration.
        /// </summary>
        public virtual void SlowDown(int durate, int slowSpeed)
        {
            BehaviorData_SlowDown data = Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.BehaviorData_LimitMoveSpeed);
            if (data == null)
                return;
            data.SlowDown(durate, slowSpeed);
        }

        public void StopSlowDown()
        {
            BehaviorData_SlowDown data = Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.BehaviorData_LimitMoveSpeed);
            data.StopSlowDown();
        }

        public void StopAnimAcc()
        {
            BehaviorData_SlowDown data = Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataType.BehaviorData_LimitMoveSpeed);
            data.StopAnimAcc();
        }

        /// <summary>
        /// 伤害屏幕震动
        /// </summary>
        /// <param name="shakeTar"></param>
        public void DoShake(AttackPhysEffect.ShakeTar shakeTar)
        {
        }

        /// <summary>
        /// Returns LSES_INVALID when there is no main state machine, so callers can compare the
        /// result without a null check.
        /// </summary>
        public LSEntityStateType GetCurrentChildStateID()
        {
            if (StateMain != null)
            {
                return StateMain.GetCurrentChildStateID();
            }
            return GameData.LSEntityStateType.LSES_INVALID;
        }

        /// <summary>
        /// Buffs are removed first (except those kept on death), then every registered state is
        /// destroyed, the main state's change callback is dropped so no more notifications fire,
        /// and finally the behavior systems are destroyed.
        /// </summary>
        public override void Destroy()
        {
            if (Parent.BuffSystem != null)
            {
                Parent.BuffsCompData.RemoveAllBuffExceptKeepOnDead();
                Parent.BuffsCompData.DoRemoveBuff();
            }

            foreach(var state in BehaviorData.dictState)
            {
                state.Value.Destroy();
            }
            if (StateMain != null)
            {
                StateMain.OnStateChange = null;
            }
            behaviorLogicManager.Destroy();
        }

        /// <summary>
        /// Per-tick order: the current acting advances first, then the explore countdown, the
        /// behavior systems and the skill abilities, and the states last. Halt only skips the state
        /// loop, so actings and timers keep advancing while the entity is halted.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UpdateActing();
            UpdateExplore();
            behaviorLogicManager.Update();
            if (Parent.SkillAbilitySystem != null)
                Parent.SkillAbilitySystem.Update();

            //update state last.
            if (Halt) return;

            foreach(var stateEle in BehaviorData.dictState) {
                stateEle.Value.Update();
            }
        }

        /// <summary>
        /// Runs on each render frame from the framework hook rather than on lockstep ticks, giving
        /// the behavior systems and skill abilities their visual-only update.
        /// </summary>
        public void OnVisualUpdate(double d)
        {
            if (behaviorLogicManager != null)
                behaviorLogicManager.UpdateVisual();
            if (Parent.SkillAbilitySystem != null)
                Parent.SkillAbilitySystem.UpdateVisual();
        }

        #region 动作

        /// <summary>
        /// Advances the current acting one tick; nothing happens when no acting is set.
        /// </summary>
        public void UpdateActing()
        {
            if (BehaviorData.CurActing != null)
            {
                BehaviorData.CurActing.OnUpdate();
            }
        }

        /// <summary>
        /// Ratios are in thousandths (1000 = normal rate); with the status factor held at 1000 the
        /// input comes back as is, e.g. 800 * 1000 / 1000 = 800.
        /// </summary>
        public int GetSlowDownByRatio(int nSlowDown = 1000)
        {
            int nTotalStatusBuffSlowDown = 1000;

            int nRes = nSlowDown * nTotalStatusBuffSlowDown / 1000;

            return nRes;
        }

        //被加速减速的动做速率
        public int GetSlowDwonTargetByRatio(int nSlowDown = 1000)
        {
            // Same per-thousand arithmetic as GetSlowDownByRatio, for the rate of actions sped up
            // or slowed on a target.
            int nTotalStatusBuffSlowDownTarget = 1000;

            int nRes = nSlowDown * nTotalStatusBuffSlowDownTarget / 1000;

            return nRes;
        }

        /// <summary>
        /// Null when the symbol name is empty or no acting is playing; otherwise the current acting
        /// maps the symbol to its animation name.
        /// </summary>
        public string GetCurActingAnimBySymbolName(string symbolName)
        {
            if (string.IsNullOrEmpty(symbolName) || BehaviorData.CurActing == null)
            {
                return null;
            }
            return BehaviorData.CurActing.GetActingAnimNameBySymbolName(symbolName);
        }

        /// <summary>
        /// OnSwitchActing runs before CurActing is replaced, so an unfinished previous acting is
        /// told it is being switched away from; the given hit acting then becomes current and plays
        /// the named symbol.
        /// </summary>
        public bool PlayActingAnim(string animName, BeHitEntityActing beHitActing)
        {
            if (string.IsNullOrEmpty(animName))
            {
                return false;
            }

            if (null == beHitActing)
            {
                return false;
            }

            OnSwitchActing(beHitActing.m_ActingData);
            BehaviorData.CurActing = beHitActing;

            return BehaviorData.CurActing.PlayActingAnimBySymbolName(animName);
        }

        /// <summary>
        /// Unlike PlayActiveActing this never creates an acting: it reloads the existing CurActing
        /// with the new template and returns false when there is none.
        /// </summary>
        public bool PlayActiveActingAnim(string animName, StructActTemplate activeActing)
        {
            if (string.IsNullOrEmpty(animName))
            {
                return false;
            }

            if (null == activeActing)
            {
                return false;
            }

            OnSwitchActing(activeActing);

            if (null != BehaviorData.CurActing)
            {
                BehaviorData.CurActing.ResetData(activeActing, false);
            }
            else
            {
                return false;
            }

            return BehaviorData.CurActing.PlayActingAnimBySymbolName(animName);
        }

        /// <summary>
        /// 播放受击动作
        /// </summary>
        /// <param name="animName"></param>
        /// <param name="activeActing"></param>
        /// <returns></returns>
        public bool PlayBehitActingAnim(string animName, StructActTemplate activeActing, bool beHitBack)
        {
            // Empty animation names are rejected before anything changes.
            if (string.IsNullOrEmpty(animName))
            {
                return false;
            }

            // The hit acting object is created once and reused by later hits; ResetData loads the
            // new template into it before it becomes the current acting.
            OnSwitchActing(activeActing);
            if (null == BehaviorData.CurBeHitActing)
            {
                BehaviorData.CurBeHitActing = new BeHitEntityActing(Parent, game);
            }
            BehaviorData.CurBeHitActing.ResetData(activeActing, false);

            BehaviorData.CurActing = BehaviorData.CurBeHitActing;
            return BehaviorData.CurActing.PlayActingAnimBySymbolName(animName);
        }
        /// <summary>
        /// Only an acting that is still running gets OnActingSwitch; a finished one is replaced
        /// silently.
        /// </summary>
        private void OnSwitchActing(GameData.XplActTemplate.StructActTemplate data)
        {
            if (null != BehaviorData.CurActing && !BehaviorData.CurActing.IsFinish)
            {
                BehaviorData.CurActing.OnActingSwitch();
            }
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        /// <param name="mecanimName">mecanim name</param>
        /// <param name="speed">动作速度</param>
        /// <param name="fromActing">是否是从技能动作里面播的</param>
        public bool PlayAnim(string animName, int speed = 1000, bool fromActing = false, string actName = "")
        {
            // Records the model animation name, plays it on the model and sets the speed (1000 by
            // default), then mirrors the animation onto the visual and, for jump points, onto the
            // jump-point visual. Any non-empty name returns true.
            if (string.IsNullOrEmpty(animName))
            {
                return false;
            }

            BehaviorData.ModelAniName = animName;
            Parent.Model.PlayAnim(animName, 0, fromActing);
            Parent.Model.ModifyAnimSpeed(1, speed);

            if (null != Parent.Visual)
            {
                Parent.Visual.PlayAnim(animName);
            }

            if (Parent.IsJumpPoint)
            {
                Parent.GetComponent<AbstractVisual.LSJumpPointVisual>().PlayAnim(animName);
            }
            return true;
        }

        /// <summary>
        /// Both the main state and the entrance state receive every animation end, so either can
        /// react to the animation it is waiting for.
        /// </summary>
        public void OnAnimationEnd(string animName)
        {
            if (StateMain != null)
                StateMain.OnAnimateEnd(animName);
            // An entrance or exit step that plays an acting of its own (the hero's jump down) hears its ends too.
            if (StateEntrance != null)
                StateEntrance.OnAnimateEnd(animName);
        }

        /// <summary>
        /// 眩晕
        /// </summary>
        public void DoDizzyAction()
        {
            // Plays the Dizzy hit acting with no attacker, so the state receives attacker id 0.
            DoHitAction(EntityActions.Dizzy, null);
        }

        /// <summary>
        /// 蹲防
        /// </summary>
        public void DoBeHitProtect(LSEntity enAttackOwer, bool isHitBack)
        {
            //生成正确的动作
            string strAction = EntityActions.BehitProtect;
            // The guard action is remapped through the air, lay or ground hit map according to the
            // entity's current posture, checked in that order.
            if (Parent.Transform.InAir)
            {
                strAction = CheckAirHitMap(strAction);
            }
            else if (InLay)
            {
                strAction = CheckLayHitMap(strAction);
            }
            else
            {
                strAction = CheckGroundHitMap(strAction);
            }

            // Any hit-count or HP protection replaces the mapped action with sizhaoyishi.
            if (Parent.CountProtectComp.IsHitCountProtect() || Parent.CountProtectComp.IsHpProtect())
                strAction = EntityActions.sizhaoyishi;


            DoHitAction(strAction, enAttackOwer, isHitBack);
            // Protection time is the configured value times the frame rate, e.g. a configured 2 at
            // 15 frames per second gives 30 frames; the same span drives the alpha twinkle below.
            int preProtectTime = GameData.DataLayer.Instance.gameConfigData.m_nBoxing_ProtectTime * LSDefine.LS_FRAME_RATE;
            Parent.CountProtectComp.SetForceProtectTime(preProtectTime);

            //start flash
            Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(GameData.DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, Parent
                , 0, preProtectTime);

            // After guarding, hit counts and point protection are cleared and the entity is
            // released from being caught.
            Parent.CountProtectComp.ClearBeHitCount();
            Parent.CountProtectComp.ClearPointProtect();
            Parent.IsBeCatching = false;
        }

        public void DoHitThrowActionInSmallBody(bool hitBack)
        {
            DoHitAction(EntityActions.HitBack_Back, null, hitBack);
        }

        /// <summary>
        /// A null action does nothing. With isHitBack set the name is first swapped for its
        /// hit-back variant, which falls back to the original when the entity lacks that acting.
        /// </summary>
        public void DoHitAction(string strAction, LSEntity enAttackOwer, bool isHitBack = false)
        {
            if (null == strAction)
            {
                return;
            }

            if (isHitBack)
            {
                strAction = ConvertHitBackActing(strAction);
            }

            // When the entity has no acting for the name nothing plays, but bBackBeHit is still
            // updated at the end.
            StructActTemplate behitAct = BehaviorData.GetBeHitActing(strAction);
            if (null != behitAct)
            {
                if (null == BehaviorData.CurBeHitActing)
                {
                    BehaviorData.CurBeHitActing = new BeHitEntityActing(Parent, game);
                }
                BehaviorData.CurBeHitActing.ResetData(behitAct, false);
                BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                BehaviorData.CurActing.PlayActing(false);

                // The state receives the action name, the attacker's BuddyID (0 when there is no
                // attacker) and the hit-back flag.
                long nAttackID = 0; 
                if (null != enAttackOwer)
                    nAttackID = enAttackOwer.BuddyID;

                StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { strAction , nAttackID , isHitBack });
                
                // Entities flagged NotHitFly never start the jump. Table speeds are scaled by
                // 10000 and divided by the frame rate, e.g. a Y speed of 30 at 15 frames per
                // second gives 30 * 10000 / 15 = 20000 per frame.
                if (!Parent.Attribute.NotHitFly)
                {
                    Parent.Transform.StartJump(BehaviorData.CurBeHitActing.beHitActingData.m_nSpeedY * 10000 / libLockstep.Config.FRAME_RATE, //速度Y 配表是厘米。
                        BehaviorData.CurBeHitActing.beHitActingData.m_nInAirDrag * 10000 / libLockstep.Config.FRAME_RATE //空中阻力
                    );
                }
            }

            bBackBeHit = isHitBack;
        }

        /// <summary>
        /// Three outcomes: null for an empty key, SAttackPower.Clear when no skill level data is
        /// active (the hit-acting case), otherwise the skill's entry for the key. Any exception is
        /// logged as a warning and yields null.
        /// </summary>
        public SAttackPower GetAttackPower(string strIndex = null)
        {
            try
            {
                if (string.IsNullOrEmpty(strIndex))
                {
                    return null;
                }

                if (null != CurSkillLevelBaseData)
                {
                    return CurSkillLevelBaseData.GetAttackPower(strIndex);
                }
                else
                {
                    //如果没找到攻击力数据（说明是被击动作 否则就是策划的配置问题）返回0基础数据
                    return SAttackPower.Clear;
                }
            }
            catch (Exception ex)
            {
                LSLog.LogWarning(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the shared hit acting object, which can be null after SetBehitActing found no
        /// acting.
        /// </summary>
        public BeHitEntityActing GetCurHitActing()
        {
            return BehaviorData.CurBeHitActing;
        }
        #endregion

        #region 状态
        /// <summary>
        /// Thin wrappers that pass the state type as its integer id, with or without command
        /// arguments.
        /// </summary>
        public void GotoSubState(LSEntityStateType type)
        {
            StateMain.GotoSubState((int)type);
        }

        public void GotoSubState(LSEntityStateType type, params object[] command)
        {
            StateMain.GotoSubState((int)type, command);
        }
        #endregion

        #region 动作帧数据处理

        /// <summary>
        /// Expects BehaviorData.CurActing to be set, since both the logging and the effect lookup
        /// read its AttackPhysEffects. The first entry of m_arrPhysicalIndex picks the primary
        /// physical effect; with a null or empty list index 0 is used.
        /// </summary>
        public bool OnAttackBegin(StructActTemplate.FrameData.Event.AttackBeginData attackData, int skillID = 0)
        {
            //计算攻击力
            Dictionary<int, AttackPhysEffect> attackPhysEffects = null;
            AttackPhysEffect attackPhysEffct = null;

            //先算攻击属性
            int curPhysIndex = 0;
            if (attackData.m_arrPhysicalIndex != null && attackData.m_arrPhysicalIndex.Count > 0)
            {
                curPhysIndex = attackData.m_arrPhysicalIndex[0];
            }
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                if (attackData.m_arrPhysicalIndex != null)
                {
                    game.DebugLogger.LogDebug(string.Format("LSBehavior OnAttackBegin attackData.m_arrPhysicalIndex.Count:{0} {1}", attackData.m_arrPhysicalIndex.Count, curPhysIndex), EntityWorld, GameLogModule.lockstep);
                }
                else
                {
                    game.DebugLogger.LogDebug(string.Format("LSBehavior OnAttackBegin attackData.m_arrPhysicalIndex null"), EntityWorld, GameLogModule.lockstep);
                }

                if (BehaviorData.CurActing.AttackPhysEffects != null)
                {
                    game.DebugLogger.LogDebug(string.Format("AttackPhysEffects Count:{0}", BehaviorData.CurActing.AttackPhysEffects.Count), EntityWorld, GameLogModule.lockstep);
                    for (int i = 0; i < BehaviorData.CurActing.AttackPhysEffects.Count; i++)
                    {
                        game.DebugLogger.LogDebug(string.Format("AttackPhysEffects[{0}]", i, BehaviorData.CurActing.AttackPhysEffects[i].m_nindex), EntityWorld, GameLogModule.lockstep);
                    }
                }
                else
                {
                    game.DebugLogger.LogDebug(string.Format("BehaviorData.CurActing.AttackPhysEffects null", attackData.m_arrPhysicalIndex.Count, curPhysIndex), EntityWorld, GameLogModule.lockstep);
                }

            }
            // Effects are keyed by m_nindex; with duplicate indices the later entry overwrites the
            // earlier in the dictionary, and whichever entry matches the primary index last is the
            // one kept.
            if (BehaviorData.CurActing.AttackPhysEffects != null)
            {
                attackPhysEffects = new Dictionary<int, AttackPhysEffect>();
                foreach (var effectData in BehaviorData.CurActing.AttackPhysEffects)
                {
                    attackPhysEffects[effectData.m_nindex] = effectData;
                    if (effectData.m_nindex == curPhysIndex)
                    {
                        attackPhysEffct = effectData;
                    }
                }
            }

            // Without a current skill the template, level data and level stay null or 0 and the
            // attack is built from the acting data alone.
            XplSkillTemplateNew.StructSkillTemplateNew skillTempData = null;
            int skillLevel = 0;
            DynamicSkillDataByLevel skillDataByLevel = null;
            LSBaseSkill baseSkill = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).baseSkill;
            if (null != baseSkill)
            {
                skillTempData = baseSkill.sSkill;
                skillLevel = baseSkill.GetLevel();
                skillDataByLevel = baseSkill.SkillDataByLevel;
            }
            LSSkillComponentData skillComponent = Parent.GetEntityComponentData<LSSkillComponentData>(ComponentDataType.LSSkillComponentData);
            // arrPhysicalIndexes is one list reused across calls; clearing it first keeps indices
            // from an earlier attack out of this one.
            arrPhysicalIndexes.Clear();
            if (attackData.m_arrPhysicalIndex != null)
                arrPhysicalIndexes.AddRange(attackData.m_arrPhysicalIndex);
            // The damage key is used both as the attack id and to look up attack power, and the
            // newly built damage data is then resolved to its physical effect by
            // CalcuAttackPhysData.
            Parent.Attribute.MakeAttackData(attackData.m_strDamage
                    , AttributeUsage.AU_HP
                    , null
                    , GetAttackPower(attackData.m_strDamage)
                    , attackPhysEffects
                    , attackPhysEffct
                    , skillTempData
                    , skillComponent.CurEntitySkillUid
                    , skillDataByLevel
                    , attackData.m_nHurtInterVal
                    , attackData.m_bAutoCleareHurt
                    , skillLevel
                    , attackData.m_nHitDelayTime
                    , attackData.m_bGroundAttack
                    , skillComponent.DataCurCopyItem
                    , arrPhysicalIndexes
                    , attackData.m_nMultipleAttack
                    , SkillPosChange.SPC_Default);

            //刷新伤害数据
            Parent.Behavior.CalcuAttackPhysData();

            // Always reports success once the attack data is built.
            return true;
        }

        /// <summary>
        /// Skipped while the entity is under prediction control, and local-only effects are skipped
        /// for anyone but the local player.
        /// </summary>
        public void PlayOutScreenEff(StructActTemplate.FrameData.ActingOutScreenEff actingOutScreenEff)
        {
            if (Parent.IsInPredictControl())
                return;

            if (actingOutScreenEff.m_bIsLocal && !Parent.IsLocalPlayer)
                return;

            // Every configured effect is converted and collected, then the whole set is broadcast
            // with its start flag and the entity is marked as having a camera effect.
            OutScreenEff eff = new OutScreenEff();
            eff.listEffect = new List<SEffectPlay>();
            if (null != actingOutScreenEff && null != actingOutScreenEff.m_oActEffectLists)
            {
                for (int i = 0; i < actingOutScreenEff.m_oActEffectLists.Count; i++)
                {
                    SEffectPlay effectPlay = GetActingEffect(actingOutScreenEff.m_oActEffectLists[i]);
                    eff.listEffect.Add(effectPlay);
                }
            }

            eff.bStart = actingOutScreenEff.m_bStart;
            this.Broadcast(DgMsgID.LSBussinessMsg_OutScreenEff, eff);

            BehaviorData.bHaveCameraEffect = true;
        }

        /// <summary>
        /// Starts from SEffectPlay.Clear, so a null template yields the cleared value; otherwise
        /// each field is copied, with the two vectors converted to engine vectors.
        /// </summary>
        private SEffectPlay GetActingEffect(ActEffect eff)
        {
            SEffectPlay effectPlay = SEffectPlay.Clear;
            if (null != eff)
            {
                effectPlay.strEffectID = eff.m_strEffectID;
                effectPlay.bAutoActive = eff.m_bAutoActive;
                effectPlay.fDelayEffectTime = eff.m_fDelayEffectTime;
                effectPlay.flowType = (GameData.FlowType)eff.m_nFlowType;
                effectPlay.strFollowObj = eff.m_strFollowObj;
                effectPlay.RelatePos = LSDataHelper.LSVector2U3DVector(eff.m_vecRelatePos);
                effectPlay.bAutoSwap = eff.m_bAutoSwap;
                effectPlay.bFollow = eff.m_bFollow;
                effectPlay.bSlowByAni = eff.m_bSlowByAni;
                effectPlay.strAniName = eff.m_strAniName;
                effectPlay.strActingName = eff.m_strActingName;
                effectPlay.bNeedClearWhileAniEnd = eff.m_bNeedClearWhileAniEnd;
                effectPlay.bNeedClearWhileStateEnd = eff.m_bNeedClearWhileStateEnd;
                effectPlay.bNeedClearWhileActingEnd = eff.m_bNeedClearWhileActingEnd;
                effectPlay.bNeedFaceRight = eff.m_bNeedFaceRight;
                effectPlay.m_cameraSwirl.nCameraSwirlType = eff.m_nCameraSwirlType;
                effectPlay.m_cameraSwirl.fCameraSwirlRadius = eff.m_fCameraSwirlRadius;
                effectPlay.m_cameraSwirl.fCameraSwirlTime = eff.m_fCameraSwirlTime;
                effectPlay.m_cameraSwirl.vec3CameraSwirlPos = LSDataHelper.LSVector2U3DVector(eff.m_vecCameraSwirlPos);
            }
            return effectPlay;
        }

        /// <summary>
        /// Nothing plays under prediction control or while the visual hides action effects. The
        /// caller's animation and acting names replace the ones copied from the template.
        /// </summary>
        public void ActiveSkillEffect(ActEffect eff, string curActingAnim = null, string curActingName = null)
        {
            if (Parent.IsInPredictControl())
                return;

            if (!IsHideEffect())
            {
                SEffectPlay effectPlay = GetActingEffect(eff);
                effectPlay.strAniName = curActingAnim;
                effectPlay.strActingName = curActingName;

                if (null != eff)
                {
                    EffectPlayParam effectPlayParam = new EffectPlayParam(effectPlay);

                    if (effectPlay.strEffectID == "0")//Lua dataPath
                    {
                    }
                    else   //GameData XplDataPath
                    {
                        // Every effect started here is kept in curSkillEff so StopSkillEff can
                        // remove it later.
                        LSEffect lsEffect = Parent.EffectVisual.PlayEffect(effectPlayParam);
                        curSkillEff.Add(lsEffect);
                    }
                }
                else
                {
                    bool bShapeShifting = false;
                    LSTaiqingdanjingComp taiqingdanjing = Parent.GetComponent<LSTaiqingdanjingComp>();
                    if (null != taiqingdanjing)
                        bShapeShifting = taiqingdanjing.IsShapeShifting;
                }
            }
        }

        /// <summary>
        /// Removes each tracked non-null effect from the effect manager and empties the list; Init
        /// and both pool callbacks call this.
        /// </summary>
        public void StopSkillEff()
        {
            foreach (LSEffect effect in curSkillEff)
            {
                if (null != effect)
                {
                    AbstractVisual.EffectManager.Instance().RemoveEffect(effect);
                }
            }

            curSkillEff.Clear();
        }

        private bool IsHideEffect()
        {
            return Parent.Visual.IsHideActionEffect();
        }

        /// <summary>
        /// In pvp battles the incoming name is kept. Otherwise the first matching substring test
        /// wins, in the order written, e.g. a name containing both "shouji_" and "LayCommon" maps
        /// to HitBack_Back.
        /// </summary>
        public string ConvertHitBackActing(string actingName)
        {
            CopyAndSceneType battleType = (CopyAndSceneType)game.BattleSeedData.type;
            if (battleType == CopyAndSceneType.pvp)
            {
                //pvp战斗的时候还是用传来的
                return actingName;
            }

            string backActing = "";
            if (actingName.Contains("shouji_"))
            {
                backActing = EntityActions.HitBack_Back;
            }
            else if (actingName.Contains("land_to_air") || actingName.Contains("air_to_air") || actingName.Contains("ForceLandToAir"))
            {
                backActing = EntityActions.HitBack_Throw;
            }
            else if (actingName.Contains("LayCommon"))
            {
                backActing = EntityActions.HitBack_LayCommon;
            }
            else if (actingName.Contains("BounceCommon"))
            {
                backActing = EntityActions.HitBack_BounceCommon;
            }
            else if(actingName.Contains("BehitProtect"))
            {
                backActing = EntityActions.HitBack_BehitProtect;
            }
            else if (actingName.Contains(EntityActions.DeadLay))
            {
                backActing = EntityActions.HitBack_DeadLay;
            }
            else if(actingName.Contains(EntityActions.ThrowDead))
            {
                backActing = EntityActions.HitBack_ThrowDead_01;
            }

            //返回结果自身不存在还是返回原值
            if (null == BehaviorData.GetBeHitActing(backActing))
            {
                return actingName;
            }

            return backActing;
        }

        /// <summary>
        /// Only runs when the entity has a lay acting; the state receives the playing acting's
        /// name, the attacker id and the hit-back flag.
        /// </summary>
        public void DoLayCommon(long attackerNetID = 0, bool bIsHitBack = false)
        {
            if (BehaviorData.LayActing != null)
            {
                SetBehitActing(EntityActions.LayCommon, bIsHitBack);
                BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                BehaviorData.CurActing.PlayActing(false);
                StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { BehaviorData.CurActing.ActingName, attackerNetID, bIsHitBack });
            }
        }

        /// <summary>
        /// Only runs when the entity has a bounce acting. An explicit bounce name is used as given
        /// with no hit-back conversion, while the default BounceCommon is converted when bIsHitBack
        /// is set; either way the state receives the name, bounce count, attacker id and the
        /// hit-back flag.
        /// </summary>
        public void DoBounce(int nBounceCount, long attackerNetID, bool bIsHitBack = false, string strBounceName = null, string strHitBackBounceName = null)
        {
            if (BehaviorData.BounceActing != null)
            {
                if (bIsHitBack)
                {
                    if (string.IsNullOrEmpty(strHitBackBounceName))
                    {
                        SetBehitActing(EntityActions.BounceCommon, bIsHitBack);
                        BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                        BehaviorData.CurActing.PlayActing(false);
                        StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { BehaviorData.CurActing.ActingName, nBounceCount, attackerNetID, bIsHitBack });
                    }
                    else
                    {
                        SetBehitActing(strHitBackBounceName, false);
                        BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                        BehaviorData.CurActing.PlayActing(false);
                        StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { strHitBackBounceName, nBounceCount, attackerNetID, bIsHitBack });
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(strBounceName))
                    {
                        SetBehitActing(EntityActions.BounceCommon, bIsHitBack);
                        BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                        BehaviorData.CurActing.PlayActing(false);
                        StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { BehaviorData.CurActing.ActingName, nBounceCount, attackerNetID, bIsHitBack });
                    }
                    else
                    {
                        SetBehitActing(strBounceName, false);
                        BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                        BehaviorData.CurActing.PlayActing(false);
                        StateMain.GotoSubState((int)BehaviorData.CurBeHitActing.entityState, new object[] { strBounceName, nBounceCount, attackerNetID, bIsHitBack });
                    }
                }
            }
        }
        #endregion

        #region 被攻击

        /// <summary>
        /// Records who hit the entity and with which skill on the attribute's hit data: the owner
        /// as attacker and the direct attacker as executor. Combat-exit timers of the steady
        /// components restart.
        /// </summary>
        public void DoAttackBeHit(LSHitContext context)
        {
            if (Parent != null)
            {
                if (Parent.CountProtectComp!= null)
                    Parent.CountProtectComp.IncreaseBeHitCount(context);
                if(Parent.SteadyShieldComp !=null)
                    Parent.SteadyShieldComp.ResetExitCombatTimer();
                if (Parent.FiveSteadyComp != null)
                    Parent.FiveSteadyComp.ResetExitCombatTimer(); 

                Parent.Attribute.BeHitData.nSkillID = context.damageData.nSkillID;
                Parent.Attribute.BeHitData.nSkillSort = context.damageData.nSkillSort;
                Parent.Attribute.BeHitData.uiAttackerID = context.attackOwner.BuddyID;
                //谁攻击
                Parent.Attribute.BeHitData.uiExecutorID = context.attacker.BuddyID;
                Parent.Attribute.BeHitData.SkillKind = context.damageData.skillKind;
                this.behaviorData.behitAttackerId = context.attacker.BuddyID;
            }

            // Flags the battle-condition data so conditions watching for hits see this one.
            LSBattleConditionComponentData battleComponent = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
            if (null != battleComponent)
            {
                battleComponent.OnBehit = true;
            }

            //如果被攻击了，那么就退出睡眠
            BehaviorData_Restricted data = behaviorData.GetBehaviorData<BehaviorData_Restricted>(BehaviorDataType.BehaviorData_Restricted);
            // Any hit ends a Sleep restriction.
            if (null != data)
            {
                data.EndRestricted(RestrictDefine.Sleep);
            }
        }

        /// <summary>
        /// Only for entities whose attribute asks to turn on hit. A radiating effect turns the
        /// entity by relative position, facing right when the attacker is at a smaller x; otherwise
        /// it copies the attacker's facing when the effect is reversed and takes the opposite
        /// facing when not.
        /// </summary>
        protected virtual void DoFaceRight(LSEntity attacker, AttackPhysEffect physEffect)
        {
            if (Parent.Attribute.BeHitNeedChangeFace)
            {
                if (physEffect.m_bRadiateEffect)
                {
                    if (attacker.Transform.Pos.x < Parent.Transform.Pos.x)
                    {
                        Parent.Transform.FaceRight = true;
                    }
                    else
                    {
                        Parent.Transform.FaceRight = false;
                    }
                }
                else
                {
                    if (physEffect.m_bReverseDir)
                    {
                        Parent.Transform.FaceRight = attacker.Transform.FaceRight;
                    }
                    else
                    {
                        Parent.Transform.FaceRight = !attacker.Transform.FaceRight;
                    }
                }
            }
        }

        /// <summary>
        /// Point protection is cleared by any steady hit; the colour twinkle only plays when steady
        /// effects are enabled.
        /// </summary>
        public void BeAttack_Steady(LSHitContext context)
        {
            if (context.target.CountProtectComp.IsPointProtect())
                context.target.CountProtectComp.ClearPointProtect();
            var conf = DataLayer.Instance.gameConfigData;
            if(BehaviorData.EnableSteadyEff)
                Parent.EntityWorld.twinkleManager.StartColorTwinkle(conf.GetSteadyBeAttackColorID(), context.target, 0, conf.GetSteadyBeAttackDuration());
        }

        /// <summary>
        /// The outline lasts as long as the fresnel's hold and fade together, e.g. 200 + 100 = 300.
        /// </summary>
        public void BeAttack_SteadyShield(LSHitContext context)
        {
            if (context.target.CountProtectComp.IsPointProtect())
                context.target.CountProtectComp.ClearPointProtect();
            MiscData misc = DataLayer.Instance.miscData;
            var visual = BehaviorData.GetBehaviorData<BehaviorData_Visual>(BehaviorDataType.BehaviorData_Visual);
            visual.StartFresnelShaderEffect(FresnelAndOutlineLayer.BeAttack, misc.steadyShieldBeAttackEffect.fresnelLastTime, 
                misc.steadyShieldBeAttackEffect.fresnelDisappearTime, misc.steadyShieldBeAttackEffect.colorPower, misc.steadyShieldBeAttackEffect.color);
            visual.StartOutline(FresnelAndOutlineLayer.BeAttack, misc.steadyShieldBeAttackEffect.fresnelLastTime + misc.steadyShieldBeAttackEffect.fresnelDisappearTime,
                misc.steadyShieldBeAttackEffect.outlineWidth, misc.steadyShieldBeAttackEffect.outlineColor);
        }

        /// <summary>
        /// Sets the target's facing for the hit, reports through bisSameDir whether target and
        /// attacker face the same way, and picks the hit acting into BehaviorData.CurBeHitActing.
        /// Without a physical effect nothing happens.
        /// </summary>
        public void OperateDirection(LSEntity attacker, LSDamageData damageData, ref bool bisSameDir)
        {
            AttackPhysEffect effect = damageData.sPhysData;
            if (null == effect)
                return;

            // A god-state entity is neither turned nor given a hit acting, so CurBeHitActing keeps
            // its previous value.
            if (Parent.GodComp != null && Parent.GodComp.IsGod())
            {
                //无敌，不受击 不强制任何动作
            }
            else
            {
                // NotBeatOff skips turning but still falls through to choosing the hit acting
                // below.
                if (Parent.Attribute != null && Parent.Attribute.NotBeatOff)
                {//弹射物抗硬直，不播受击动作。
                }
                else if (Parent.Kind == (int)EntityKind.XKEK_PLAYER)
                {
                    if (effect.m_bReverseDir)
                    {
                        Parent.Transform.FaceRight = attacker.Transform.FaceRight;
                    }
                    else
                    {
                        // In these battle types the player always turns to face opposite the
                        // attacker and the hit is never treated as same-direction.
                        if (game.BattleSeedData.type == (int)CopyAndSceneType.pvp || game.BattleSeedData.type == (int)CopyAndSceneType.comboDamage
                            || game.BattleSeedData.type == (int)CopyAndSceneType.practice || game.BattleSeedData.type == (int)CopyAndSceneType.sundryCopy ||
                            game.BattleSeedData.type == (int)CopyAndSceneType.trainHurt || game.BattleSeedData.type == (int)CopyAndSceneType.member_kongenvoy
                            || game.BattleSeedData.type == (int)CopyAndSceneType.rogue)
                        {
                            // 成员和成员之间的面向都保持一致
                            bisSameDir = false;
                            Parent.Transform.FaceRight = !attacker.Transform.FaceRight;
                        }
                        else
                        {
                            // In other battle types the player is not turned; only bisSameDir is
                            // computed.
                            if (attacker.IsMissile)
                            {
                                // For a missile the test is position against facing, e.g. a target
                                // facing left at x 5 with the missile at x 3 gives true.
                                bisSameDir = (!Parent.Transform.FaceRight && attacker.Transform.Pos.x < Parent.Transform.Pos.x)
                                    || (Parent.Transform.FaceRight && attacker.Transform.Pos.x > Parent.Transform.Pos.x);
                            }
                            else
                            {
                                bisSameDir = attacker.Transform.FaceRight == Parent.Transform.FaceRight;
                            }
                        }
                    }
                }
                else
                {
                    if (Parent.Attribute.BeHitNeedChangeFace)
                    {
                        if (effect.m_bRadiateEffect)
                        {
                            Parent.Transform.FaceRight = attacker.Transform.Pos.x < Parent.Transform.Pos.x;
                        }
                        else
                        {
                            // Attacker facing right gives m_bReverseDir and facing left gives its
                            // negation, e.g. an attacker facing right with no reverse flag turns
                            // the target to face left.
                            Parent.Transform.FaceRight = attacker.Transform.FaceRight ? effect.m_bReverseDir : !effect.m_bReverseDir;
                        }

                        // The prediction entity is turned too, keeping the predicted copy's facing
                        // equal to the logic entity's.
                        if (Parent.PredictEntity != null)
                        {
                            Parent.PredictEntity.Transform.FaceRight = Parent.Transform.FaceRight;
                        }    
                    }
                }

                // While count protection is active no hit acting is chosen and the previous one
                // stays.
                if (Parent.CountProtectComp != null && Parent.CountProtectComp.IsInProtect())
                {
                    return;
                }

                if (!string.IsNullOrEmpty(effect.m_strHitAct))
                {
                    // Cleared first so every early return below leaves no hit acting, which makes
                    // BeAttack play no hit reaction for this hit.
                    BehaviorData.CurBeHitActing = null;

                    string strHitAct = effect.m_strHitAct;
                    eBeHitType hitType = eBeHitType.land;
                    XplCommon.BeHitData hitData = null;

                    //如果我在抓取状态就修改转化为抓取浮空
                    if (Parent.IsBeCatching)
                    {
                        // A catch hit only applies when the attacker's catch list holds this
                        // entity and the effect has a catch action; it then bypasses the posture
                        // maps below.
                        BehaviorData_Catch hitCatchData = attacker.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.BehaviorData_Catch);
                        if (null != hitCatchData && hitCatchData.TargetList.Contains(Parent))
                        {
                            if (!string.IsNullOrEmpty(effect.m_strHitCatchAct))
                            {
                                strHitAct = effect.m_strHitCatchAct;
                                hitType = eBeHitType.Catch;
                            }
                        }
                    }

                    if (hitType != eBeHitType.Catch)
                    {
                        // Posture priority: bouncing (lay action, replaced by the air action when
                        // also airborne), then airborne, then lying, then ground. An effect's own
                        // air or lay action is used unless it is empty or "0"; otherwise the name
                        // goes through the entity's hit map.
                        if (CheckElementHitMap(ref strHitAct))
                        {
                            //如果发生了属性上的相克，那么就不需要修正
                        }
                        else if (InBounce)
                        {
                            if (!string.IsNullOrEmpty(effect.m_strHitLayAct) && !effect.m_strHitLayAct.Equals("0"))
                                strHitAct = effect.m_strHitLayAct;
                            else
                                strHitAct = CheckLayHitMap(strHitAct);
                            hitType = eBeHitType.Lay;
                            if (Parent.Transform.InAir)
                            {
                                if (!string.IsNullOrEmpty(effect.m_strHitAirAct) && !effect.m_strHitAirAct.Equals("0"))
                                    strHitAct = effect.m_strHitAirAct;
                                else
                                    strHitAct = CheckAirHitMap(strHitAct);
                                hitType = eBeHitType.Air;
                            }
                        }
                        else if (Parent.Transform.InAir)
                        {
                            if (!string.IsNullOrEmpty(effect.m_strHitAirAct) && !effect.m_strHitAirAct.Equals("0"))
                                strHitAct = effect.m_strHitAirAct;
                            else
                                strHitAct = CheckAirHitMap(strHitAct);
                            hitType = eBeHitType.Air;
                        }
                        else if (InLay)
                        {
                            if (!string.IsNullOrEmpty(effect.m_strHitLayAct) && !effect.m_strHitLayAct.Equals("0"))
                                strHitAct = effect.m_strHitLayAct;
                            else
                                strHitAct = CheckLayHitMap(strHitAct);
                            hitType = eBeHitType.Lay;
                        }
                        else
                        {
                            strHitAct = CheckGroundHitMap(strHitAct);
                        }
                    }

                    //当角色本身不可飞起的时候强制修改动作
                    if (Parent.Attribute.NotHitFly)
                    {
                        // NotHitFly overrides everything with shouji_01; otherwise a pending
                        // BeHitDataReplace swaps in sizhaoyishi and is consumed.
                        strHitAct = EntityActions.shouji_01;
                    }
                    else if (Parent.CountProtectComp != null && Parent.CountProtectComp.BeHitDataReplace)
                    {
                        strHitAct = EntityActions.sizhaoyishi;
                        Parent.CountProtectComp.BeHitDataReplace = false;
                    }

                    //数组为空或者无受击动作，直接返回
                    if (string.IsNullOrEmpty(strHitAct))
                        return;
                    
                    // Without hit data entries no hit acting is set, because CurBeHitActing was
                    // cleared above.
                    if (effect.m_oBeHitActDatas != null)
                    {
                        for (int i = 0; i < effect.m_oBeHitActDatas.Count; i++)
                        {
                            // The last entry matching both acting name and hit type wins; when
                            // none matches, the first entry is used.
                            if (effect.m_oBeHitActDatas[i].m_strActingName == strHitAct &&
                                GetBeHitType(effect.m_oBeHitActDatas[i].m_strBeHitType) == hitType)
                            {
                                hitData = effect.m_oBeHitActDatas[i];
                            }
                        }

                        if (hitData == null)
                        {
                            hitData = effect.m_oBeHitActDatas[0];
                        }

                        // bisSameDir is passed as the hit-back flag, so a same-direction hit
                        // switches to the hit-back acting when the entity has one.
                        SetBehitActing(strHitAct, bisSameDir);
                        // Hit data is only filled in when the acting carries none of its own.
                        if (null != BehaviorData.CurBeHitActing && null == BehaviorData.CurBeHitActing.beHitActingData)
                        {
                            BehaviorData.CurBeHitActing.beHitActingData = hitData;
                        }
                    }
                    else if (null != BehaviorData.CurBeHitActing)
                    {
                        BehaviorData.CurBeHitActing.SetHitActingDataParam(null);
                    }
                }
            }
        }
        /// <summary>
        /// 攻击动作按逻辑要求改变方向，同时设定浮空参数
        /// </summary>
        public void BeAttack_Common(LSEntity attacker, LSDamageData damageData, bool bisSameDir = false)
        {
            // Facing and the hit acting are settled first; the checks below then decide whether
            // any reaction is shown.
            OperateDirection(attacker, damageData, ref bisSameDir);

            AttackPhysEffect effect = damageData.sPhysData;

            if(null == effect)
                return;

            // Dead entities react only while caught.
            if (!Parent.Attribute.IsAlive && !Parent.IsBeCatching)
            {
                return;
            }

            if (Parent.GodComp.IsGod())
            {
                return;
            }

            //显示受击特效
            if (null != effect.m_oBeHitEffect)
            {
                // The hit effect shows even when no hit acting is played.
                Parent.Visual.StartBeHitEffect(effect.m_oBeHitEffect);
            }

            if (damageData.nSkillSort == (int)SkillSort.SS_FALLATTACK)
            {
                AddBeDownAttackedNum();
            }

            // Forces the entity to render, then either guards (protected entities that can be
            // knocked airborne) or plays the normal hit reaction when the effect names a hit
            // action.
            Parent.SetRender(true);
            if (Parent.CountProtectComp != null && Parent.CountProtectComp.IsInProtect()&& !Parent.Attribute.NotHitFly)
            {
                DoBeHitProtect(attacker, bisSameDir);
            }else if(!string.IsNullOrEmpty(effect.m_strHitAct))
                BeAttack(attacker, damageData, bisSameDir);
    }

        /// <summary>
        /// Same posture-mapped guard action as DoBeHitProtect, played without the protection timer
        /// and without hit-back.
        /// </summary>
        public virtual void BeDropGround(LSEntity attacker)
        {
            string strHitAct = EntityActions.BehitProtect;
            if (Parent.Transform.InAir)
            {
                strHitAct = CheckAirHitMap(strHitAct);
            }
            else if (InLay)
            {
                strHitAct = CheckLayHitMap(strHitAct);
            }
            else
            {
                strHitAct = CheckGroundHitMap(strHitAct);
            }

            DoHitAction(strHitAct, attacker, false);
        }

        /// <summary>
        /// When the entity has an acting for the name, the shared hit acting is reset to it with
        /// its data parameter cleared; when it has none, CurBeHitActing becomes null and the next
        /// BeAttack plays no hit acting.
        /// </summary>
        public void SetBehitActing(string strHitAct, bool isHitBack)
        {
            if (isHitBack)
            {
                strHitAct = ConvertHitBackActing(strHitAct);
            }

            StructActTemplate behitAct = BehaviorData.GetBeHitActing(strHitAct);
            if (behitAct != null)
            {
                if (null == BehaviorData.CurBeHitActing)
                {
                    BehaviorData.CurBeHitActing = new BeHitEntityActing(Parent, game);
                }
                BehaviorData.CurBeHitActing.ResetData(behitAct, false);
                BehaviorData.CurBeHitActing.SetHitActingDataParam(null);
            }
            else
            {
                //某些技能找不到对应的受击 受击动作保持不变
                BehaviorData.CurBeHitActing = null;
            }

            bBackBeHit = isHitBack;
        }

        public void SetReboundActing(string strHitAct, bool isHitBack)
        {
           
        }
        /// <summary>
        /// Plays the chosen hit acting, if any, and enters the hit state. The state receives the
        /// acting name, attacker id and same-direction flag, then the owner's id when the attacker
        /// has an owner, then the damage data, so the state must handle both argument shapes.
        /// </summary>
        public virtual void BeAttack(LSEntity attacker, LSDamageData damageData, bool bIsSameDir = false)
        {
            AttackPhysEffect effect = damageData.sPhysData;

            if (null != BehaviorData.CurBeHitActing)
            {
                BehaviorData.CurActing = BehaviorData.CurBeHitActing;
                BehaviorData.CurActing.PlayActing(false);

                int hitState = GetHitState(BehaviorData.CurActing.entityState, Parent);

                // Interrupting a skill plays the skill-interrupt audio.
                if (BehaviorData.InSkillState)
                {
                    Parent.Audio.PlayAudioByID("Stop_Skill_DaDuan", true);
                }

                if (null != attacker.Owner)
                    StateMain.GotoSubState(hitState, new object[] { BehaviorData.CurActing.ActingName, attacker.BuddyID, bIsSameDir, attacker.Owner.BuddyID, damageData });
                else
                    StateMain.GotoSubState(hitState, new object[] { BehaviorData.CurActing.ActingName, attacker.BuddyID, bIsSameDir, damageData });
            }

            // The shake, height lock, disappear and scale steps run even when no hit acting was
            // played.
            DoShake(effect.m_oShakeTar);

            // A positive limit caps float height; zero or less stores 0.
            if (effect.m_nFloatMaxHeightLimit > 0)
            {
                Parent.Transform.Lock_YHeight = effect.m_nFloatMaxHeightLimit;
            }
            else
            {
                Parent.Transform.Lock_YHeight = 0;
            }

            // 隐藏角色
            if (effect.m_oHurtDisappear != null)
                DoInHurtDisappear(effect.m_oHurtDisappear);

            if (effect.m_oHurtChangeScale != null)
                DoHurtChangeScale(effect.m_oHurtChangeScale);
        }

        /// <summary>
        /// NotHitFly together with NotBeatOff picks the combined land state, NotHitFly alone picks
        /// its land state, and otherwise the acting's own state is used.
        /// </summary>
        private int GetHitState(LSEntityStateType state, LSEntity target)
        {
            if (Parent.Attribute.NotHitFly && Parent.Attribute.NotBeatOff)
            {
                return (int)LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY_AND_NOT_HIT_OFF;
            }

            if (Parent.Attribute.NotHitFly)
            {
                return (int)LSEntityStateType.LSES_BEHIT_LAND_NOT_HIT_FLY;
            }

            return (int)state;
        }

        /// <summary>
        /// Maps the lowercase table names to the enum; any other string, including null, yields
        /// default(eBeHitType).
        /// </summary>
        public eBeHitType GetBeHitType(string beHitType)
        {
            eBeHitType ebeHitType = default(eBeHitType);
            switch (beHitType)
            {
                case "land":
                    ebeHitType = eBeHitType.land;
                    break;
                case "air":
                    ebeHitType = eBeHitType.Air;
                    break;
                case "lay":
                    ebeHitType = eBeHitType.Lay;
                    break;
                case "catch":
                    ebeHitType = eBeHitType.Catch;
                    break;
            }
            return ebeHitType;
        }

        private bool CheckElementHitMap(ref string strHitAct)
        {
            return false;
        }

        /// <summary>
        /// Each hit map returns the mapped name, or the original when the map is null or has no
        /// entry, e.g. with a ground map of {BehitProtect: X} the input BehitProtect becomes X and
        /// any other name passes through.
        /// </summary>
        private string CheckGroundHitMap(string strHitAct)
        {
            if (BehaviorData.HitMapGroundDict == null)
                return strHitAct;
            string hitAct;
            BehaviorData.HitMapGroundDict.TryGetValue(strHitAct, out hitAct);
            return (hitAct == null) ? strHitAct : hitAct;
        }

        private string CheckAirHitMap(string strHitAct)
        {
            if (BehaviorData.HitMapAirDict == null)
                return strHitAct;
            string hitAct;
            BehaviorData.HitMapAirDict.TryGetValue(strHitAct, out hitAct);
            return (hitAct == null) ? strHitAct : hitAct;
        }

        private string CheckBounceHitMap(string strHitAct)
        {
            if (BehaviorData.HitMapBounceDict == null)
                return strHitAct;
            string hitAct;
            BehaviorData.HitMapBounceDict.TryGetValue(strHitAct, out hitAct);
            return (hitAct == null) ? strHitAct : hitAct;
        }

        private string CheckLayHitMap(string strHitAct)
        {
            if (BehaviorData.HitMapLayDict == null)
                return strHitAct;
            string hitAct;
            BehaviorData.HitMapLayDict.TryGetValue(strHitAct, out hitAct);
            return (hitAct == null) ? strHitAct : hitAct;
        }
        #endregion

        #region 死亡

        /// <summary>
        /// Buffs except those kept on death are removed, the entity leaves its owner's summon list,
        /// its death position is recorded and colour twinkles stop.
        /// </summary>
        public virtual void DoDead(DeadType type, LSEntity entity = null)
        {
            if (Parent.BuffSystem != null)
            {
                Parent.BuffsCompData.RemoveAllBuffExceptKeepOnDead();
                Parent.BuffsCompData.DoRemoveBuff();
            }

            if (Parent.Owner != null && Parent.Owner.SummonComp != null)
            {
                Parent.Owner.SummonComp.RemoveMember(Parent);
            }

            //设置死亡点
            if (Parent.Transform != null)
            {
                Parent.Transform.DeadPos = Parent.Transform.Pos;
            }

            Parent.EntityWorld.twinkleManager.StopColorTwinkle(Parent);

            //给击杀者增加能量
            if (entity != null && entity.CollectEnergyComp != null)
            {
                // The killer receives the configured kill energy only when it can collect energy.
                int energy = GameData.DataLayer.Instance.gameConfigData.m_nCollectEnergyOnKill;
                entity.CollectEnergyComp.OnEnergyChange(energy);
            }
        }
        #endregion

        #region 寻路

        /// <summary>
        /// Pathing only starts from idle, lock or one of the move states; any other state returns
        /// false without searching.
        /// </summary>
        public bool TryFindPath(LSVector dest, PathWay pathWay = PathWay.PW_Run, bool facePosition = true,
            PathType pathType = PathType.PT_DEFAULT)
        {
            if (StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_IDLE
                       || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_WALK
                      || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_RUN
                      || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_TO
                      || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_LOCK
                      || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_WALK_TO
                    || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE)
            {
                if (Parent.EntityWorld.EntityPathManager.FindPath(Parent, dest))
                {
                    // startRight depends on the z axis: true when the destination z is not below
                    // the current z, e.g. a destination at z 4 from z 6 gives false.
                    bool startRight = (dest.z < Parent.Transform.Pos.z) ? false : true;
                    if (isLockPath)
                        StateMain.GotoSubState((int)LSEntityStateType.LSES_LOCK, new object[] { pathWay, facePosition, pathType, startRight });
                    else
                        StateMain.GotoSubState((int)LSEntityStateType.LSES_MOVE_TO, new object[] { pathWay, facePosition, pathType, startRight });

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }

        #endregion

        #region 从场景移除

        /// <summary>
        /// 为每个类取消视觉数据
        /// </summary>	
        public override void DetachFromWorld()
        {
            // Clears the entity's pending moves from the path manager and unhooks the visual
            // update added in AttachToWorld.
            if (Parent.EntityWorld.EntityPathManager != null)
                Parent.EntityWorld.EntityPathManager.ClearEntityMoveList(Parent.BuddyID);
            if (game != null && game.lsFramework != null)
                game.lsFramework.OnVisualUpdate -= OnVisualUpdate;
        }
        #endregion

        #region 测试代码
        public bool IsIdle()
        {
            // True only when a main state exists and its current child is idle.
            if (StateMain != null && StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_IDLE)
                return true;
            return false;
        }


        /// <summary>
        /// When the name is found its template is loaded into the current acting. When the name is
        /// empty or unknown, the state is still entered with whatever acting is current, so this
        /// returns false only when no acting exists.
        /// </summary>
        public bool DoAction(string actName, bool autoEnd = true, Action<long, string> onActEnd = null)
        {
            if (!string.IsNullOrEmpty(actName))
            {
                StructActTemplate act = null;
                if (BehaviorData.entityTplData.dictActing.TryGetValue(actName, out act))
                {
                    // After a hit the current acting is the hit acting, which reads an acting's
                    // state as a hit (BeHit): the acting asked for plays on an acting of its own.
                    if (BehaviorData.CurActing is BeHitEntityActing)
                        BehaviorData.CurActing = new BattleEntityActing(Parent, game);
                    BehaviorData.CurActing.ResetData(act, false);
                }
            }

            if (BehaviorData.CurActing != null)
            {
                // The state receives the acting itself, the auto-end flag and the end callback.
                StateMain.GotoSubState((int)(BehaviorData.CurActing.entityState), new object[] { BehaviorData.CurActing, autoEnd, onActEnd });
                return true;
            }
            else
                return false;
        }
        #endregion

        #region 坠落地面处理
        /// <summary>
        ///坠落震屏
        /// </summary>
        public void DoShockAround(int nShockRad)
        {
            // Hands the radius to the seek helper, which handles the enemies around a falling
            // entity.
            Parent.EntityWorld.EntitySeekHelper.FallEnemyAround(Parent, nShockRad);
        }
        #endregion

        #region 攻击数据

        /// <summary>
        /// Scales the current hit index by the hit count and stores it. The stored index picks a
        /// physical effect index when in range, otherwise the first; e.g. index 1 times 2 hits
        /// gives 2, which selects 9 from [5, 7, 9] but falls back to 5 from [5, 7].
        /// </summary>
        public void CalcuAttackPhysData()
        {
            LSDamageData damageData = Parent.Attribute.DamageData;
            damageData.nCurIndex *= damageData.HitMaxCount;
            Parent.Attribute.DamageData.SetIndex(damageData.nCurIndex);
            if (damageData.PhysEffectDamageIndex != null && damageData.PhysEffectDamageIndex.Count > 0)
            {
                int index = damageData.PhysEffectDamageIndex[0];
                if (damageData.nCurIndex >= 0 && damageData.nCurIndex < damageData.PhysEffectDamageIndex.Count)
                {
                    index = damageData.PhysEffectDamageIndex[damageData.nCurIndex];
                }
                // The physical effect is applied only when the dictionary holds that index.
                if (damageData.dict_sPhysData != null && damageData.dict_sPhysData.ContainsKey(index))
                {
                    Parent.Attribute.SetAttackPhysData(damageData.dict_sPhysData[index]);
                }
            }
        }

        public void ClearComboAddFlag()
        {
            Parent.Attribute.DamageData.ClearComboAddFlag();
        }

        /// <summary>
        /// Shared buffer for OnAttackBegin's physical indices, reused to avoid a new list per
        /// attack.
        /// </summary>
        private List<int> arrPhysicalIndexes = new List<int>();
        #endregion

        #region 特殊状态

        /// <summary>
        /// Forcing walk drops a run or backward run to walk; lifting it moves any walk state to
        /// run, whatever started the walk.
        /// </summary>
        public void ForcWalkByBuff(bool bForce)
        {
            BehaviorData.ForceWalk = bForce;
            if (BehaviorData.ForceWalk)
            {
                if (StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_RUN
                    || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_RUN_BACK)
                {
                    StateMain.GotoSubState((int)LSEntityStateType.LSES_MOVE_WALK);
                }
            }
            else
            {
                if (StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MOVE_WALK)
                {
                    StateMain.GotoSubState((int)LSEntityStateType.LSES_MOVE_RUN);
                }
            }
        }

        /// <summary>
        /// Only ends a missile auto-aim state; any other state is left alone.
        /// </summary>
        public void CtrlMissileEnd()
        {
            if (StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MISSILE_AUTO_AIM)
            {
                StateMain.GotoSubState((int)LSEntityStateType.LSES_IDLE);
            }
        }

        /// <summary>
        /// Records an input only for the entity that is the player's current fighting hero and only
        /// while it is not auto-fighting.
        /// </summary>
        public void DoBattleInputRecord(int input)
        {
            if (Parent.IsCurMyFightHero())
            {
                bool playerAutoFight = Parent.PlayerAutoFightComp.AutoFight;
                if (!playerAutoFight)
                {
                    game.dataRecordManager.AddBattleOperateData(Parent.TemplateID, input);
                }
            }
        }

        /// <summary>
        /// Adopts the new template's bone reversal, hit turning and speeds (run speed from the base
        /// walk speed fields), resets behavior data and goes idle; the facing from before is
        /// restored at the end so the change does not turn the entity.
        /// </summary>
        public void ShapeShifting(int nTplID)
        {
            EntityTplData entityData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(nTplID);
            bool vOldFaceRight = Parent.Transform.FaceRight;
            Parent.TemplateID = nTplID;
            Parent.Transform.ReversBone = entityData.bReverseBone;
            Parent.Attribute.BeHitNeedChangeFace = entityData.bBeHitNeedChangeFace;
            Parent.Attribute.RunSpeed = new LSVector(entityData.nBaseWalkSpeedX.Divided, 0, entityData.nBaseWalkSpeedZ.Divided);
            Parent.Attribute.WalkSpeed = new LSVector(entityData.nWalkSpeedX.Divided, 0, entityData.nWalkSpeedZ.Divided);

            BehaviorData.ResetData();
            Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.LSES_IDLE);

            Parent.Transform.FaceRight = vOldFaceRight;
        }
        /// <summary>
        /// Unlike ShapeShifting, an unknown template id changes nothing, and a dead entity is not
        /// sent to idle.
        /// </summary>
        public void ResumeShapeShifting(int nTplID)
        {
            EntityTplData entityData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(nTplID);
            bool vOldFaceRight = Parent.Transform.FaceRight;

            if (null != entityData)
            {
                Parent.TemplateID = nTplID;
                Parent.Transform.ReversBone = entityData.bReverseBone;
                Parent.Attribute.BeHitNeedChangeFace = entityData.bBeHitNeedChangeFace;
                Parent.Attribute.RunSpeed = new LSVector(entityData.nBaseWalkSpeedX.Divided, 0, entityData.nBaseWalkSpeedZ.Divided);
                Parent.Attribute.WalkSpeed = new LSVector(entityData.nWalkSpeedX.Divided, 0, entityData.nWalkSpeedZ.Divided);

                BehaviorData.ResetData();

                if (Parent.Attribute.IsAlive)
                    StateMain.GotoSubState((int)LSEntityStateType.LSES_IDLE);

                Parent.Transform.FaceRight = vOldFaceRight;
            }
        }

        public bool IsInMissileAutoAimState()
        {
            // True in either missile state: auto-aim or select-lock.
            return StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MISSILE_AUTO_AIM || StateMain.GetCurrentChildStateID() == LSEntityStateType.LSES_MISSILE_SELECT_LOCK;
        }

        public virtual int GetCurrentInputDirectional()
        {
            return 0;
        }
        #endregion

        #region 机关

        /// <summary>
        /// The index must be within TriggerEventType, e.g. with two entries index 2 returns at
        /// once. Type 1 runs the disappear handler, 2 the die handler, 3 the skill handler; other
        /// values are ignored.
        /// </summary>
        public virtual void OnSkillTriggerEvent(SkillLevelBaseData levelData, int index, string funcName)
        {
            if (levelData == null || levelData.TriggerEventType == null || levelData.TriggerEventType.Count < (index + 1))
                return;

            switch (levelData.TriggerEventType[index])
            {
                case 1:	//消失
                    OnTriggerDisappear(funcName);
                    break;
                case 2:	//死亡
                    OnTriggerDie(funcName);
                    break;
                case 3:	//释放技能
                    OnTriggerSkill(levelData, index, funcName);
                    break;
            }
        }

        /// <summary>
        /// Each trigger handler acts only when funcName names its own kind: disappear calls DoDead
        /// with DAMAGE and die calls DoDead with HIT.
        /// </summary>
        public virtual void OnTriggerDisappear(string funcName)
        {
            if (funcName == SkillAwardAndTriggerType.Disappear)
                DoDead(DeadType.DAMAGE);
        }

        public virtual void OnTriggerDie(string funcName)
        {
            if (funcName == SkillAwardAndTriggerType.Die)
                DoDead(DeadType.HIT);
        }

        public virtual void OnTriggerSkill(SkillLevelBaseData levelData, int index, string funcName)
        {
            if (funcName == SkillAwardAndTriggerType.Skill)
            {
                if (levelData == null || levelData.TriggerEventParam == null || levelData.TriggerEventParam.Count < (index + 1))
                    return;

                // The parameter string is parsed as a skill id; int.Parse throws on text that is
                // not an integer.
                int parmeter = int.Parse(levelData.TriggerEventParam[index]);
                Parent.LsSkill.RequestUseSkill(parmeter);
            }
        }

        #endregion

        #region 隐藏特效

        public void DoInHurtDisappear(AttackPhysEffect.HurtDisappear hurtDisappear)
        {
            // Hands the disappear settings to the hurt-disappear behavior data.
            Parent.BehaviorData.GetBehaviorData<BehaviorData_HurtDisappear>(BehaviorDataType.BehaviorData_HurtDisappear).DoInHurtDisappear(hurtDisappear);
        }

        protected virtual void DoHurtChangeScale(AttackPhysEffect.HurtChangeScale hurtChangeScale)
        {

        }
        #endregion

        #region 复活处理
        public void ReviveEntity()
        {
            // The target is found by the stored pid and revived only when it is a monster allowed
            // to revive; the pid is cleared in every case so the request runs once.
            int targetPid = BehaviorData.SurviveTargetPid;
            LSEntity target = Parent.EntityWorld.EntityManager.GetEntityByPid(targetPid);
            if (target.IsMonster && target.Attribute.CanRevive)
            {
                LSMonsterBehavior behavior = target.Behavior as LSMonsterBehavior;
                behavior.ReviveBySkill();
            }

            BehaviorData.SurviveTargetPid = 0;
        }
        #endregion

        #region 目标释放
        private void CatchRelease()
        {
            // Releases all caught targets when the entity has catch data.
            BehaviorData_Catch behaviorData = BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.BehaviorData_Catch);
            if (null != behaviorData)
                behaviorData.CatchRelease();
            SetDoEventReturnFlag(false);
        }

        private void OnDamageTargetOnly(bool isStart)
        {
            // Stores the flag on the entity's behavior data as given, true at start and false at
            // end.
            if (isStart)
                Parent.BehaviorData.DamageTargetOnly = true;
            else
                Parent.BehaviorData.DamageTargetOnly = false;
        }
        #endregion

        #region Acting

        /// <summary>
        /// Creates a battle acting when none is current. An unknown name is logged and CurActing
        /// becomes null, dropping the current acting; the result is true either way.
        /// </summary>
        public bool PlayActiveActing(string actName, bool BeHitBack = false, int skillId = 0)
        {
            StructActTemplate act = BehaviorData.GetActiveActing(actName);
            if (null == BehaviorData.CurActing)
            {
                BehaviorData.CurActing = new BattleEntityActing(Parent, game);
            }

            if (null != act)
            {
                OnSwitchActing(act);
                BehaviorData.CurActing.ResetData(act, false);
            }
            else
            {
                LSLog.LogError(Parent.TemplateID.ToString() + " not find acting " + actName);
                BehaviorData.CurActing = null;
            }

            if (null != BehaviorData.CurActing)
            {
                BehaviorData.CurActing.PlayActing(false);
            }

            return true;
        }
        public bool PlaySkillAct(int actIndex, bool DoImmediately = false)
        {
            DoImmediately = true;
            LSSkillLogicComponent skillLogic = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            LSBaseSkill baseSkill = skillLogic.baseSkill;
           
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("LSBehavior PlaySkillAct actIndex:{0} baseSkill:{1}", actIndex, baseSkill != null ? baseSkill.GetSkillID().ToString() : "null"), Parent.EntityWorld, GameLogModule.lockstep);
            }
            // Both null checks log and return false, so a null skill or acting list plays nothing.
            if (null == baseSkill)
            {
                LSLog.LogErrorFormat("{0} PlaySkillAct baseSkill == null Entity:{1} frame:{2}"
                    , Parent.EntityWorld.Tag, Parent.BuddyID, Parent.EntityWorld.GetFrameIndex());
                return false;
            }
            if (null == baseSkill.SkillActingList)
            {
                LSLog.LogErrorFormat("{0} PlaySkillAct baseSkill.SkillActingList == null Entity:{1}"
                    , Parent.EntityWorld.Tag, Parent.BuddyID, Parent.EntityWorld.GetFrameIndex());
                return false;
            }
            // The index must exist in the skill's acting list; the acting then replaces the
            // current one, which is created on first use.
            StructActTemplate act = baseSkill.SkillActingList[actIndex];
            OnSwitchActing(act);
            //记录此次动作执行的是哪个动作
            if (null == BehaviorData.CurActing)
                BehaviorData.CurActing = new BattleEntityActing(Parent, game);
            BehaviorData.CurActing.ResetData(act, false);

            BehaviorData.CurActing.PlayActing(DoImmediately);

            return true;
        }

        /// <summary>
        /// Loads the given template into the current acting, creating one when needed, and plays it
        /// immediately.
        /// </summary>
        public bool PlayAct(StructActTemplate data, bool BeHitBack = false, int skillId = 0, bool DoImmediately = false)
        {
            DoImmediately = true;
            OnSwitchActing(data);
            if (null == BehaviorData.CurActing)
                BehaviorData.CurActing = new BattleEntityActing(Parent, game);
            BehaviorData.CurActing.ResetData(data, false);

            BehaviorData.CurActing.PlayActing(DoImmediately);
            return true;
        }

        /// <summary>
        /// Adopts the caller's acting object itself as the current acting and plays it immediately.
        /// </summary>
        public bool PlayAct(BattleEntityActing Act)
        {
            OnSwitchActing(Act.m_ActingData);
            BehaviorData.CurActing = Act;
            BehaviorData.CurActing.PlayActing(true);
            return true;
        }

        public void OnActingNormalEnd(string actName)
        {
            // Forwards a normal acting end to the main state by name.
            BehaviorData.StateMain.OnActingNormalEnd(actName);
        }
        #endregion

        #region 延迟发射导弹时处理 
        /// <summary>
        /// A missile id of 0 launches nothing; the launch carries the current skill's id, or 0
        /// without an active skill.
        /// </summary>
        public void DischargeMissile(int missileId)
        {
            if (missileId == 0)
            {
                return;
            }

            int skillId = 0;
            if (null != CurSkillLevelBaseData)
            {
                skillId = CurSkillLevelBaseData.configData.m_nskillid;
            }

            Parent.MissileLauncher.LaunchMissile(missileId, null, null, skillId);
        }

        public virtual void ActiveWarningEffect(XplMissileLaunch.StructMissileLaunch.MissileParamData.WarningEffect warningEffectParam)
        {

        }
        #endregion

        #region 连击数帮助器
        public void OnComboTimesIncrease(int comboTimes)
        {
            // The template's combo aim table turns the combo count into an energy amount, which is
            // added to the team's current energy.
            int aimMp = ComboAimData.CheckComboTimesAimAddMp(BehaviorData.entityTplData.nComboAimId, comboTimes);
            Parent.Attribute.ModifyTeamCurEnergy(aimMp);
        }
        #endregion

        #region  探索模式
        public void OnExploreBegin()
        {
            // Explore time is counted in lockstep ticks and counted down by UpdateExplore.
            BehaviorData.CurExploreTime = DataLayer.Instance.gameConfigData.g_nExplodeContinueTime.Value;
            
            //开启残影
            GhostingParam param = new GhostingParam();
            // Ghost images live 0.5 s and spawn every 0.1 s while exploring.
            param.fLifeTime = 0.5f;
            param.fInterTime = 0.1f;
            param.ghostType = GhostringType.OriginalGhost;
            param.ghostingEffectType = (int)GhostingEffectType.ExplodeEffect;
            if (Parent.GhostingComp != null)
                Parent.GhostingComp.OnGhostEnable(param);

            //高亮边缘
            var bv = Parent.BehaviorData.GetBehaviorData<BehaviorData_Visual>(BehaviorDataType.BehaviorData_Visual);
            // Rim light and outline go on their own Explore layer so OnExploreEnd can clear just
            // these.
            bv.StartFresnelShaderEffect(FresnelAndOutlineLayer.Explore, 20/*ms*/, 0/*ms*/, DataLayer.Instance.miscData.mExploreRenderData.bodyColorPower, DataLayer.Instance.miscData.mExploreRenderData.bodyColor);

            //模型描边
            bv.StartOutline(FresnelAndOutlineLayer.Explore, 20/*ms*/, DataLayer.Instance.miscData.mExploreRenderData.outLine, DataLayer.Instance.miscData.mExploreRenderData.outLineColor);

            BehaviorData.IsInExplore = true;

            //增加探索企划指定的技能buff  2018-05-19
            LSBaseSkill priSkill = Parent.LsSkill.GetUniQueSkill();
            // The unique skill is swapped for its explore version; only the entity the world
            // treats as self broadcasts the change.
            LSBaseSkill exploreSkill = Parent.LsSkill.ChangeExploreSkill(priSkill);
            if (Parent.EntityWorld.EntitySelf.BuddyID == Parent.BuddyID)
                this.Broadcast(DgMsgID.LSBussinessMsg_ExploreModeChanged, exploreSkill, true);

        }
        public int GetExploreMoveRatio()
        {
            // 1000 means normal speed. While exploring and walking, running or auto-aiming the
            // configured ratio applies, with 0 treated as 1000, e.g. a setting of 1200 moves at
            // 1.2 times speed.
            int result = 1000;
            if (BehaviorData.IsInExplore)
            {
                var state = StateMain.GetCurrentChildStateID();
                if (state == LSEntityStateType.LSES_MOVE_WALK
                    || state == LSEntityStateType.LSES_MOVE_RUN
                    || state == LSEntityStateType.LSES_MISSILE_AUTO_AIM)
                {
                    int nRatio = DataLayer.Instance.gameConfigData.g_nExplodeMoveRatio;
                    if (nRatio == 0)
                    {
                        result = 1000;
                    }
                    else
                    {
                        result = nRatio;
                    }
                }
            }
            return result;
        }
        public void UpdateExplore()
        {
            if (BehaviorData.IsInExplore)
            {
                // Counts down one tick per Update and broadcasts the remaining share of 15 seconds
                // of frames, e.g. at 15 frames per second 150 ticks left of 225 gives about 0.67.
                BehaviorData.CurExploreTime--;
                this.Broadcast(DgMsgID.LSBussinessMsg_ExploreDurationChanged, Parent, Parent.PlayerGUID, (float)(BehaviorData.CurExploreTime) / (float)(15 * LSDefine.LS_FRAME_RATE));
                if (BehaviorData.CurExploreTime <= 0)
                {
                    OnExploreEnd();
                }
            }
        }

        public void OnExploreEnd()
        {
            // Returns at once when not exploring, so repeated calls do nothing.
            if (!BehaviorData.IsInExplore)
                return;

            // The current unique skill is captured before leaving explore so it can be swapped
            // back at the end.
            LSBaseSkill curSkill = Parent.LsSkill.GetCurUniQueSkill();

            BehaviorData.IsInExplore = false;
            //buff删除

            LSBaseSkill exploringSkill = Parent.LsSkill.GetSkillBySort((int)SkillSort.SS_EXPLORING, false);
            // Collects the buff ids of the exploring skill's level data and of every acting frame
            // event that applies a buff, then removes each of them.
            System.Collections.Generic.List<int> removeBuff = new System.Collections.Generic.List<int>();
            for (int i = 0; i < exploringSkill.LeveBaseData.m_listBuffID.Count; i++)
            {
                removeBuff.Add(exploringSkill.LeveBaseData.m_listBuffID[i]);
            }
            foreach (var actingData in exploringSkill.SkillActingList)
            {
                for (int i = 0; i < actingData.Value.m_oFrameDatas.Count; i++)
                {
                    if (actingData.Value.m_oFrameDatas[i].m_oEvent != null && actingData.Value.m_oFrameDatas[i].m_oEvent.m_oActingBuff != null)
                        removeBuff.Add(actingData.Value.m_oFrameDatas[i].m_oEvent.m_oActingBuff.m_nBuffID);
                }
            }
            for (int i = 0; i < removeBuff.Count; i++)
            {
                Parent.BuffsCompData.OnRemoveBuffByBuffID(removeBuff[i]);
            }
            
            //关闭残影
            Parent.GhostingComp.OnGhostDisable();


            //停止高亮
            var bv = Parent.BehaviorData.GetBehaviorData<BehaviorData_Visual>(BehaviorDataType.BehaviorData_Visual);
            bv.ClearFresnelShaderEffect(FresnelAndOutlineLayer.Explore);

            //停止一圈黑线 
            bv.ClearOutline(FresnelAndOutlineLayer.Explore);

            this.Broadcast(DgMsgID.LSBussinessMsg_ExploreDurationChanged, Parent, Parent.PlayerGUID, -1f);

            //去除探索企划指定的技能buff  2018-05-19
            LSBaseSkill exploreSkill = Parent.LsSkill.ChangeExploreSkill(curSkill);
            // As in OnExploreBegin, only the self entity broadcasts the skill change.
            if (Parent.EntityWorld.EntitySelf.BuddyID == Parent.BuddyID)
                this.Broadcast(DgMsgID.LSBussinessMsg_ExploreModeChanged, exploreSkill, false);

        }

        #region 全局 标记被构陷
        private void OnSufferedForbidEscape(LSEntity source, int time)
        {
            // A source marking this entity is added to its source list, then the self entity
            // refreshes its forbid state.
            BehaviorData.forbidEscapeData.AddSourceBuddy(source.BuddyID);
            //自己加buff
            CheckSelfTargetForbid();
        }

        private void OnForbidEscapeTarget(LSEntity target)
        {
            // Records an entity this one has marked.
            BehaviorData.forbidEscapeData.AddTargetBuddy(target.BuddyID);
        }

        private void OnSourceFinishForbidEscape(LSEntity source)
        {
            // Removes the source that ended its mark and refreshes the self entity's forbid state.
            BehaviorData.forbidEscapeData.RemoveSourceBuddy(source.BuddyID);
            //自己去掉buff
            CheckSelfTargetForbid();
        }

        /// <summary>
        /// Sends the finish message to every living marked target, which runs
        /// OnSourceFinishForbidEscape on their side, then forgets all targets.
        /// </summary>
        public void OnFinishTargetForbid()
        {
            if (BehaviorData.forbidEscapeData.targetBuddyIdList.Count > 0)
            {
                foreach (var item in BehaviorData.forbidEscapeData.targetBuddyIdList)
                {
                    var entity = Parent.EntityWorld.EntityManager.GetEntityByBuddyid(item);
                    if (entity != null && entity.Attribute.IsAlive)
                        entity.ProcessMsg<LSEntity>(((int)DGBehaviorEvent.OB_FinishForbidEscape), Parent);
                }
                BehaviorData.forbidEscapeData.ClearTargetForbid();
            }
        }

        public void CheckSelfTargetForbid()
        {
            // Only the self entity broadcasts its forbid-escape state.
            if (Parent.EntityWorld.EntitySelf.BuddyID == Parent.BuddyID)
                Global.Messenger.Broadcast(DgMsgID.LSBussinessMsg_ForbidExploreModeChanged, BehaviorData.ForbidEscape);
        }
        #endregion
        #endregion

        public override void Overwrite_Custom(LSComponent other)
        {
            base.Overwrite_Custom(other);
        }

        /// <summary>
        /// HasOverwrite stops the same component from being copied twice. The behavior manager
        /// mirrors the source: null when the source has none, otherwise created if needed and
        /// overwritten from the source's, before the base fields and the custom step.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if(HasOverwrite(this))
                return;
            if(other is LSBehavior)
            {
                LSBehavior src = other as LSBehavior;
                if(src.behaviorLogicManager == null)
                {
                    behaviorLogicManager = null;
                }
                else
                {
                    if (behaviorLogicManager == null)
                        behaviorLogicManager = new BehaviorSystemManager();
                    behaviorLogicManager.Overwrite(src.behaviorLogicManager);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        /// <summary>
        /// Skill effects started by ActiveSkillEffect and still tracked; StopSkillEff removes and
        /// clears them.
        /// </summary>
        public List<LSEffect> curSkillEff = new List<LSEffect>();
    }
}
