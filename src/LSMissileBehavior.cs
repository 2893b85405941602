/*
 * Drives one fired missile entity. When message 144 arrives with a hit context, it may fire a
 * follow-up missile through the owner's launcher, then passes the same message down its pipe.
 * Follow-up launches are capped per template ID by a counter that lasts until the behavior is
 * recycled to the pool. Attaching to and detaching from the world adds and removes the entity in
 * the world's missile collection. Warning effects either show the missile at once or wait for the
 * effect's finish callback. Overwrite copies every field from another instance so a snapshot can
 * restore the missile's state.
 */
using System.Collections.Generic;
using GameData;
using static GameData.XplMissileLaunch;
using UnityEngine;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class LSMissileBehavior : LSBehavior
    {
        public int TriggerSkillID;
        /// <summary>
        /// Launch config for this missile. OnAttackSuc does nothing while it is null, and Overwrite
        /// shares this reference rather than copying it.
        /// </summary>
        public GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData MissileLaunch;
        public LSMissileLaunchingParam MissileParam;
        public LSEntity Lancher;
        public int lancherTemplateId;
        /// <summary>
        /// Counts follow-up launches per missile template ID for CheckHitLaunch.
        /// </summary>
        private Dictionary<int, int> m_hitLaunchCounter = new Dictionary<int, int>();
        public bool bMissileFaceRight = false;

        /// <summary>
        /// Registers the hit handler first. It then creates the main state, adds it under
        /// LSStateType.Main, initializes it and only then plugs it into the message pipe.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game,obj);

            RegisterMsg();
            LSEntityMainState mainState = new LSMissileMainState(game, 0, null, this);
            AddEntityState(LSStateType.Main, mainState);
            mainState.Init();
            PlugInMsgPipe(mainState);
        }

        public override void InitBehaviorData()
        {
	        BehaviorData.AddBehaviorData<BehaviorData_Catch>(2);
	        BehaviorData.AddBehaviorData<BehaviorData_SlowDown>(1);
        }

        public override void InitBehaviorSystem()
        {
            base.InitBehaviorSystem();
            
            // Adds the catch and slow-down systems on top of the base ones, matching the two data
            // entries added in InitBehaviorData.
            behaviorLogicManager.AddSystemToList<Behavior_CatchTarget>();
	        behaviorLogicManager.AddSystemToList<Behavior_SlowDown>();
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
        }
        public override void ResetOnRecycleByPool()
        {
	        base.ResetOnRecycleByPool();
	        
	        // Clearing the counter lets a pooled missile fire its hit launches from zero again on
	        // its next use.
	        m_hitLaunchCounter.Clear();
            MissileLaunch = null;
	        MissileParam = null;
            Lancher = null;
	        bMissileFaceRight = false;
        }

        //脱离子弹飞行的射击
        public void OnAttackSuc(LSHitContext context)
        {
	        // Without launch config there is nothing to look up, and on this path the message is
	        // not passed down either.
	        if (MissileLaunch == null)
	        {
		        return;
	        }

	        GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.EventMissileHitLaunch hitLaunchParam = null;
	        //检测子弹生成器命中发射子弹参数是否存在
	        if (MissileLaunch.m_oEventMissileHitLaunchs != null)
	        {
		        // Only the first hit-launch entry whose ID is 1 is used; any others are ignored.
		        foreach (var param in MissileLaunch.m_oEventMissileHitLaunchs)
		        {
			        if (param.m_nID == 1){
                        hitLaunchParam = param;
				        break;
			        }
		        }
	        }

            if(hitLaunchParam != null){
                // A template ID of 0 means no follow-up is wanted. A missing attack owner or owner
                // launcher is logged as an error instead of launching.
                if (context.attackOwner != null && context.attackOwner.MissileLauncher != null && hitLaunchParam.m_nmissileTplId != 0){
                  if(CheckHitLaunch(hitLaunchParam)){
                        EntityTempData entityTempData = DataLayer.Instance.entityTempData;
                        MissileTplData missileTlpData = entityTempData.GetMissileTplData(hitLaunchParam.m_nmissileTplId);
                        // The follow-up starts from this missile's current position, which is
                        // written to the owner's launcher before launching.
                        Parent.Owner.MissileLauncher.InitPos = Parent.Transform.Pos;
                        // Launches only the first parameter block of type "param" in the template;
                        // later blocks are skipped.
                        foreach(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData data in missileTlpData.XplMissileData.m_oMissileParamDatas){
                           if(data.m_strMissileParamType == "param"){
                              Parent.Owner.MissileLauncher.LaunchMissile(data);
                              break;
                           }
                        }
                        // Counted after the launch so that the next CheckHitLaunch sees the raised
                        // total.
                        OnHitLaunch(hitLaunchParam);
                  }
                }else{
                   LSLog.LogError("MissileHitLaunch erro : owner=" + context.attackOwner + " launcher=" + (context.attackOwner != null ? context.attackOwner.MissileLauncher : null) + " missileTplId=" + hitLaunchParam.m_nmissileTplId);
                }
            }
	        // Reached on every path past the null-config check, so the hit is forwarded down
	        // whether or not a follow-up fired.
	        ThrowMsg_Down(144, context);
        }

		/// <summary>
		/// A null entry or template ID 0 returns false, and m_nParam 0 means no cap. With m_nParam
		/// 2, hits one and two read counts 0 and 1 and launch, while hit three reads 2 and is
		/// refused.
		/// </summary>
		private bool CheckHitLaunch(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.EventMissileHitLaunch hitLaunchParam){
			if(hitLaunchParam != null && hitLaunchParam.m_nmissileTplId != 0){
				if(hitLaunchParam.m_nParam == 0){
					return true;
				}else{
					int counter = 0;
					m_hitLaunchCounter.TryGetValue(hitLaunchParam.m_nmissileTplId, out counter);
					return counter < hitLaunchParam.m_nParam;
				}
			}
			return false;
		}

		/// <summary>
		/// Starts a template's count at 1 on its first launch and increments it afterwards.
		/// </summary>
		private void OnHitLaunch(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.EventMissileHitLaunch hitLaunchParam){
			if(hitLaunchParam != null && hitLaunchParam.m_nmissileTplId != 0){
                int tempId = hitLaunchParam.m_nmissileTplId;
                if (m_hitLaunchCounter.ContainsKey(tempId)){
                   m_hitLaunchCounter[tempId] ++;
                }else{
                   m_hitLaunchCounter.Add(tempId, 1);
                }
			}
		}

        private void RegisterMsg()
        {
            // Hit contexts sent as message 144 are routed to OnAttackSuc.
            RegisterMsg<LSHitContext>(144, OnAttackSuc);
        }

        public override void PostInit()
        {
            base.PostInit();
        }

        public override void Update()
        {
            base.Update();
        }

        public override void Destroy()
        {
	        base.Destroy();
        }

        public override void AttachToWorld()
        {
	        base.AttachToWorld();
	        // Paired with DetachFromWorld so the entity is listed as a missile only while
	        // attached.
	        Parent.EntityWorld.EntityCollection.AddMissile(Parent);
        }
        
        public override void DetachFromWorld()
        {
	        base.DetachFromWorld();
	        Parent.EntityWorld.EntityCollection.RemoveMissile(Parent);
        }
        
        /// <summary>
        /// 触发消失
        /// </summary>
        public override void OnTriggerDisappear(string funcName)
        {
            // "Disappear" destroys the parent entity if there is one; "TriggerMissile" and any
            // other name do nothing.
            switch (funcName)
            {
                case "Disappear":
                    if (Parent != null)
                    {
                        Parent.Destroy();
                    }
                    break;
                case "TriggerMissile":
                    break;
            }
        }
        
        /// <summary>
        /// 启动警告效果
        /// </summary>
        /// <param name="warningEffectParam"></param>
        public override void ActiveWarningEffect(StructMissileLaunch.MissileParamData.WarningEffect warningEffectParam)
        {
	        // With the hide flag set, activation waits for the effect's finish callback. Otherwise
	        // the missile is shown and made collidable right away.
	        if (warningEffectParam.m_bWarningHideEffect)
		        game.WarningEffectManager.ActiveEffect(warningEffectParam, Parent,
			        OnWarningEffectFinish);
	        else
	        {
		        game.WarningEffectManager.ActiveEffect(warningEffectParam, Parent);
                SetMissileActive(true);
	        }
        }
        
        /// <summary>
        /// 警报时间结束时触发
        /// </summary>
        private void OnWarningEffectFinish()
        {
	        // SetMissileActive(true) plays animations on Parent.Model, so the callback returns
	        // early if the model is gone.
	        if (Parent.Model == null) return;
	        SetMissileActive(true);
        }
        
        /// <summary>
        /// 设置激活
        /// </summary>
        /// <param name="isactive"></param>
        public void SetMissileActive(bool isactive)
        {
	        // Deactivating also stops physical movement, but activating does not restart it.
	        if (isactive)
	        {
		        Parent.Visual.SetActive(true);
		        Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, true); 
		        Parent.Model.PlayAllAnim();
	        }
	        else
	        {
		        Parent.Transform.StopPhysicalTranslate();
		        Parent.Visual.SetActive(false);
		        Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false); 
	        }
        }
        //使导弹减速移动
        public override void SlowDown(int durate, int slowSpeed)
        {
           base.SlowDown(durate, slowSpeed);
           // After the base slow-down, the duration is also sent to the parent entity as an int
           // message with ID 72.
           Parent.ProcessMsg<int>(72, durate);
        }

        public override void Overwrite(LSComponent other)
        {
            // Nothing is copied when HasOverwrite(this) is true. If other is a different type,
            // only the base and custom overwrite run.
            if (HasOverwrite(this)) return;
            if (other is LSMissileBehavior)
            {
                LSMissileBehavior target = other as LSMissileBehavior;
                this.TriggerSkillID = target.TriggerSkillID;
                this.MissileLaunch = target.MissileLaunch;
                if (target.MissileParam == null)
                {
                    this.MissileParam = null;
                }
                else
                {
                    // An existing MissileParam is filled in place and a new one is made only when
                    // needed; a null source clears it.
                    if (this.MissileParam == null) this.MissileParam = new LSMissileLaunchingParam();
                    this.MissileParam.Overwrite(target.MissileParam);
                }
                // Entity references go through SnapshotHelper instead of being assigned directly.
                this.Lancher = SnapshotHelper.Overwrite_LSEntity(this.Lancher, target.Lancher);
                this.lancherTemplateId = target.lancherTemplateId;
                if (target.m_hitLaunchCounter == null)
                {
                    this.m_hitLaunchCounter = null;
                }
                else
                {
                    if (this.m_hitLaunchCounter == null) this.m_hitLaunchCounter = new Dictionary<int, int>();
                    // The counter's contents are copied into this instance's own dictionary rather
                    // than sharing the source's.
                    this.m_hitLaunchCounter.Overwrite(target.m_hitLaunchCounter);
                }
                this.bMissileFaceRight = target.bMissileFaceRight;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
