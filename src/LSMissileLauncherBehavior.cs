/*
 * Runs a launcher-type missile entity that spawns the child missiles listed in its template. On
 * init and on each pool get, it collects the template's "disc" parameter blocks into
 * listChildMissile. Later launch calls send those blocks through the owner's MissileLauncher,
 * pairing each child with lock and trace targets found by the world's seek helper.
 * DoZhanglingjianEvent ties this together per call: it keeps a live target, snaps to it with a
 * configured offset, fires every child and ends control after a set number of calls. Enough hits
 * from another entity can trade this launcher and its attacker for a configured secondary missile.
 */
using System.Collections.Generic;
using GameData;
using static GameData.XplMissileLaunch;
using UnityEngine;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class LSMissileLauncherBehavior : LSBehavior
    {
       public int TriggerSkillID;
       public StructMissileLaunch.MissileParamData MissileLaunch;
       public LSMissileLaunchingParam MissileParam;
       private LSEntity m_parasiticHost;
       /// <summary>
       /// Hit count per BuddyID, written by AddHurtTimesBuddyDic and read by GetBuddyHurtTimes;
       /// cleared on recycle and on Destroy.
       /// </summary>
       private Dictionary<long, int> HitEntityTimesDic;
       /// <summary>
       /// BuddyIDs already handed out by FindAimTargetInAutoAimTargetList in the current round.
       /// </summary>
       private List<long> AutoAimEntityOneTurnList;

       public LSEntity ParasiticHost
       {
	        get { return m_parasiticHost; }
	        set { m_parasiticHost = value; }
       }

       /// <summary>
       /// Child parameter blocks of type "disc" in template order. An index into this list is the
       /// index used by GetDuraParam and the single-child launch.
       /// </summary>
       public List<StructMissileLaunch.MissileParamData> listChildMissile = null;
       /// <summary>
       /// Child deletions reported through AddChildDeleteCount and compared with the child count in
       /// IsAllChildTobeDelete.
       /// </summary>
       private int nCurChildDeleteCount = 0;
       /// <summary>
       /// Calls of DoZhanglingjianEvent that found a live target, compared with m_tMaxKeyDownTimes.
       /// </summary>
       private int m_nCurKeyDownTimes = 0;
       /// <summary>
       /// Target kept across DoZhanglingjianEvent calls and searched again whenever it is null or
       /// dead.
       /// </summary>
       private LSEntity m_target = null;
       /// <summary>
       /// Fly time copied from the config by ActiveFlyDuration; it is 0 before that and after each
       /// pool get.
       /// </summary>
       private int m_nDuration = 0;
       /// <summary>
       /// Hits taken toward the secondary-launch threshold; set back to 0 each time the threshold
       /// is reached.
       /// </summary>
       private int CurBeHitTimes = 0;
       /// <summary>
       /// Starts at 1 and goes down each time the secondary fires. Once it is 0, further hits are
       /// ignored. It is reset to 1 on recycle.
       /// </summary>
       private int CreateLimite = 1;

       public override void Init(LSGame game, object obj)
       {
	        base.Init(game,obj);
	       
	        // The lists are created before InitData runs, because InitData adds to
	        // listChildMissile.
	        listChildMissile = new List<StructMissileLaunch.MissileParamData>();
	        m_nCurKeyDownTimes = 0;
	        HitEntityTimesDic = new Dictionary<long, int>();
	        AutoAimEntityOneTurnList = new List<long>();
	        
            RegisterMsg();
	        LSEntityMainState mainState = new LSMissileLauncherMainState(game, 0, null, this);
	        AddEntityState(LSStateType.Main, mainState);
	        mainState.Init();
	        PlugInMsgPipe(mainState);
	
	        // 初始化数据
	        InitData(obj);
	        
	        CurBeHitTimes = 0;

        }
        private void RegisterMsg()
        {
	        RegisterMsg<LSHitContext>(151, OnAttackSuc);
        }
         //脱离子弹飞行的攻击
        public void OnAttackSuc(LSHitContext context)
        {
	        // Only hits where this entity is the target and the attacker is a different entity are
	        // counted.
	        if(context.attacker != null && context.attacker != Parent && context.target == Parent)
	        {
	        // Hits are ignored once the allowance has been used up by a secondary launch.
	        if (CreateLimite <= 0)
	        {
		        return;
	        }
	        // If there is no secondary block, or the trigger missile ID or hit threshold is 0 or
	        // less, the hit is not counted.
	        if (MissileLaunch.m_oSecondary == null)
	        {
                return;
	        }
	        if (MissileLaunch.m_oSecondary.m_nTriggerMissileID <= 0)
	        {
                return;
	        }
	        if (MissileLaunch.m_oSecondary.m_nBeHitTimes  <= 0)
	        {
                return;
	        }
	        CurBeHitTimes ++;
	        // With m_nBeHitTimes 3, hits one and two only raise the count. Hit three resets it,
	        // uses up CreateLimite and fires the secondary.
	        if (CurBeHitTimes >= MissileLaunch.m_oSecondary.m_nBeHitTimes)
	        {
		        CurBeHitTimes = 0;
		        CreateLimite --;
		        // The secondary is launched from this entity with the damage's skill ID. Only
		        // after that are this entity and its attacker killed and destroyed.
		        Parent.Owner.MissileLauncher.LaunchMissileByID(MissileLaunch.m_oSecondary.m_nTriggerMissileID, Parent, null, null, context.damageData.nSkillID);
		        AbstractVisual.LSEffectVisual.PlaySceneEffect(MissileLaunch.m_oSecondary.m_strDeadEffect, Parent, Parent.Transform.Pos, false, true);
		        DoDead(DeadType.DELETE_ENTITY);
		        Parent.Destroy();
		        context.attacker.Behavior.DoDead(DeadType.DELETE_ENTITY);
                context.attacker.Destroy();
		        // Children this launcher recorded are cleared from its LSMissileLauncher
		        // component, if it has one.
		        LSMissileLauncher missileLauncher = Parent.GetComponent<LSMissileLauncher>();
		        if(missileLauncher != null)
		        {
			        missileLauncher.ClearSaveChildList();
		        }
	        }
           }
        }


        private void InitData(object obj)
        {
	        // 模板ID大于0，才是有效值
	        if (Parent.TemplateID == 0) return;
	
	        //读取子弹模板数据
	        MissileTplData tpl = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
	        // Only blocks typed "disc" become children; other types are skipped.
	        foreach (StructMissileLaunch.MissileParamData data in tpl.XplMissileData.m_oMissileParamDatas)
	        {
		        switch (data.m_strMissileParamType)
		        {
			        case "disc":
				        listChildMissile.Add(data);
				        break;
		        }
	        }
        }

        public override void InitOnGetFromPool(object param)
        {
	        base.InitOnGetFromPool(param);
	        
	        //重置变量
	        nCurChildDeleteCount = 0;
	        m_nCurKeyDownTimes = 0;
	        m_nDuration = 0;
	        // listChildMissile is cleared on recycle, so refilling it here starts from an empty
	        // list.
	        InitData(param);
        }

        public override void ResetOnRecycleByPool()
        {
	        base.ResetOnRecycleByPool();
	        // Restoring CreateLimite to 1 lets a reused launcher be traded for a secondary once
	        // more.
	        CreateLimite = 1;
	        CurBeHitTimes = 0;
            MissileLaunch = null;
            MissileParam = null;
	        listChildMissile.Clear();
	        m_parasiticHost = null;
	        m_target = null;
	        HitEntityTimesDic.Clear();
	        AutoAimEntityOneTurnList.Clear();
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
	        // Per-entity hit counts are dropped before the base teardown.
	        HitEntityTimesDic.Clear();
	        base.Destroy();
        }

        public override void AttachToWorld()
        {
	        base.AttachToWorld();
        }

        public override void DetachFromWorld()
        {
	        base.DetachFromWorld();
        }
        
        public void DoZhanglingjianEvent()
        {
	        // A null or dead target is dropped, and a new one is searched for using the configured
	        // lock type and area.
	        if (m_target == null || !m_target.Attribute.IsAlive)
	        {
		        m_target = null;
		        Parent.EntityWorld.EntitySeekHelper.FindEntityBySkillMissile(Parent, ref m_target, MissileLaunch.m_emLockType,
			        MissileLaunch.m_nLockArea);
	        }

	        // With no live target the call returns without moving, firing or counting toward the
	        // limit.
	        if (m_target == null || !m_target.Attribute.IsAlive) return;
	        
	        FollowTargetPosition();

	        m_nCurKeyDownTimes ++;
	        LaunchChildMissiles();
	        // With m_tMaxKeyDownTimes 3, the third successful call fires its children, then ends
	        // the owner's missile control and destroys this launcher.
	        if (m_nCurKeyDownTimes >= MissileLaunch.m_tMaxKeyDownTimes)
	        {
		        Parent.Owner.Behavior.CtrlMissileEnd();
		        Parent.Destroy();
	        }
	    }
        
        /// <summary>
        /// 锚点追随施法目标
        /// </summary>
        public void FollowTargetPosition()
        {
	        if (m_target != null)
	        {
		        bool bFaceRight = Parent.Transform.FaceRight;
		        
		        //设置导弹初始位置
		        LSVector vec = LSVector.Zero;
		        // Without a position pitch or X range, the offset stays zero and the launcher is
		        // placed on the target itself.
		        if (MissileLaunch.m_oPosPitch != null && MissileLaunch.m_oPosPitch.m_arrX != null)
		        {
			        int X = 0;
			        int Y = 0;
			        int Z = 0;

			        // Each axis draws from a range built from its configured values times 10000;
			        // for example, m_arrX [2, 5] gives Range(20000, 50000). A single value is
			        // passed as both bounds.
			        if (MissileLaunch.m_oPosPitch.m_arrX.Count > 1)
			        {
				        X = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrX[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrX[1] * 10000);
			        }
			        else
			        {
				        X = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrX[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrX[0] * 10000);
			        }

			        // Y and Z stay 0 when their arrays are null.
			        if (MissileLaunch.m_oPosPitch.m_arrY != null)
			        {
				        if (MissileLaunch.m_oPosPitch.m_arrY.Count > 1)
				        {
					        Y = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrY[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrY[1] * 10000);
				        }
				        else
				        {
					        Y = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrY[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrY[0] * 10000);
				        }
			        }

			        if (MissileLaunch.m_oPosPitch.m_arrZ != null)
			        {
				        if (MissileLaunch.m_oPosPitch.m_arrZ.Count > 1)
				        {
					        Z = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrZ[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrZ[1] * 10000);
				        }
				        else
				        {
					        Z = Parent.EntityWorld.GameRandom.Range( MissileLaunch.m_oPosPitch.m_arrZ[0] * 10000,  MissileLaunch.m_oPosPitch.m_arrZ[0] * 10000);
				        }
			        }

			        vec = new LSVector(X, Y, Z );
		        }

		        // The X offset is mirrored when facing right, then the target's position is added
		        // to get the absolute position.
		        if (bFaceRight) vec.x *= -1;
		        vec += m_target.Transform.Pos;
		        Parent.Transform.SetPos(vec, true);
	        }
        }

        public int GetChildMissileCount()
        {
	        if (listChildMissile == null) return 0;
	        return listChildMissile.Count;
        }

        public StructMissileLaunch.MissileParamData.DurParam GetDuraParam(int nIndex)
        {
	        if (listChildMissile == null) return null;
	        // An index outside the list returns null rather than throwing.
	        if (nIndex >= 0 && nIndex < listChildMissile.Count)
	        {
		        return listChildMissile[nIndex].m_oDurParam;
	        }
	        return null;
        }

        public void ActiveFlyDuration()
        {
	        // The value is only stored here; GetFlyDuration reads it back.
	        m_nDuration = MissileLaunch.m_nFlyTime;
        }

        public int GetFlyDuration()
        {
	        return m_nDuration;
        }
        
        //发射子导弹
        public void LaunchChildMissiles()
        {
	        if (listChildMissile == null) return;
	        // targetsA holds lock targets and targetsT holds trace targets. Each search is capped
	        // at the child count, and either list may stay shorter or empty.
	        List<LSEntity> targetsA = new List<LSEntity>();
	        List<LSEntity> targetsT = new List<LSEntity>();
	        int nNumber = listChildMissile.Count;
	        //锁定主机对当前攻击对象的敌人
	        if (MissileLaunch.m_emTraceType != eTraceType.NoTrace)
		        Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, targetsT, MissileLaunch.m_emTraceType, MissileLaunch.m_emTraceLockType,
			        MissileLaunch.m_nLockArea, nNumber);

	        //锁定自己的对象
	        if (MissileLaunch.m_bLockTarg)
		        Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, targetsA, MissileLaunch.m_emLockType, MissileLaunch.m_nLockArea, MissileLaunch.m_nLockMaxY,
			        nNumber);

	        //发射所有子导弹
	        for (int i = 0; i < nNumber; i++)
	        {
		        LSEntity tAim = null;
		        LSEntity tTrace = null;
		        // Child i takes the i-th target of each list, and gets null for a role whose list
		        // ran out.
		        if (i < targetsA.Count) tAim = targetsA[i];
		        if (i < targetsT.Count) tTrace = targetsT[i];
                // The skill ID is read from the parent's behavior cast to this type.
                int id = (Parent.Behavior as LSMissileLauncherBehavior).TriggerSkillID;
                LSEntity lSEntity = Parent.Owner.MissileLauncher.LaunchMissile(listChildMissile[i], Parent, tAim, tTrace, id);
                // 触发流派记录发射器保存子弹
                if (Parent.IsMissileLauncher &&  lSEntity != null)
                {
                    LSMissileLauncher missileLauncher = Parent.GetComponent<LSMissileLauncher>();
                    if (missileLauncher != null)
                    {
                        missileLauncher.LauncherSaveChild(lSEntity);
                    }
                }
	        }
        }

        /// <summary>
        /// 发射子弹
        /// </summary>
        /// <param name="nIndex">子弹数组下标</param>
        public LSEntity LaunchChildMissiles(int nIndex)
        {
	        if (listChildMissile == null) return null;
	        // An index outside the list returns null without launching.
	        if (nIndex < 0 || nIndex >= listChildMissile.Count) return null;
	        
	        // This overload passes only the parameter block, with no origin entity, targets or
	        // skill ID.
	        LSEntity ret = Parent.Owner.MissileLauncher.LaunchMissile(listChildMissile[nIndex]);
            // 触发流派记录发射器保存子弹
            if (Parent.IsMissileLauncher &&  ret != null)
            {
                LSMissileLauncher missileLauncher = Parent.GetComponent<LSMissileLauncher>();
                if (missileLauncher != null)
                {
                    missileLauncher.LauncherSaveChild(ret);
                }
            }
            return ret;
        }
        
        /// <summary>
        /// 子弹被销毁
        /// </summary>
        public void AddChildDeleteCount()
        {
	        nCurChildDeleteCount++;
        }
        
        public void ResetChildDeleteCount()
        {
	        nCurChildDeleteCount = 0;
        }

        public bool IsAllChildTobeDelete()
        {
	        // With no children this is true at once, since 0 >= 0.
	        if (nCurChildDeleteCount >= listChildMissile.Count) return true;
	        return false;
        }

        public void AddHurtTimesBuddyDic(long buddyId)
        {
	        // An entity's first recorded hit stores 1; later hits increment it.
	        if (HitEntityTimesDic.ContainsKey(buddyId))
	        {
		        HitEntityTimesDic[buddyId]++;
	        }
	        else
	        {
		        HitEntityTimesDic.Add(buddyId,1);
	        }
        }
        public int GetBuddyHurtTimes(long buddyId)
        {
	        if (HitEntityTimesDic.ContainsKey(buddyId))
	        {
		        return HitEntityTimesDic[buddyId];
	        }
	        else
	        {
		        // Entities never recorded read as 0 hits.
		        return 0;
	        }
        }

        /// <summary>
        /// Hands out targets round robin. With [A, B], calls return A and then B. The third call
        /// finds both used, clears the round and returns A without recording it, so the fourth call
        /// returns A again. Expects a non-empty list.
        /// </summary>
        public LSEntity FindAimTargetInAutoAimTargetList(List<LSEntity> entityList)
        {
	        //找出没有自动追踪的目标
	        for (int i = 0; i < entityList.Count; i++)
	        {
		        if (!AutoAimEntityOneTurnList.Contains(entityList[i].BuddyID))
		        {
			        AutoAimEntityOneTurnList.Add(entityList[i].BuddyID);
			        return entityList[i];
		        }
	        }
	        //如果都追踪了一遍，清空缓存再逐个追踪
	        AutoAimEntityOneTurnList.Clear();

	        return entityList[0];
        }
        
        /// <summary>
        /// 启动警告效果
        /// </summary>
        /// <param name="warningEffectParam"></param>
        public override void ActiveWarningEffect(StructMissileLaunch.MissileParamData.WarningEffect warningEffectParam)
        {
	        // If the effect hides the missile, activation is left to OnWarningEffectFinish.
	        // Otherwise the missile becomes visible and collidable together with the effect.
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
	        // The model is needed for PlayAllAnim in SetMissileActive, so nothing happens once it
	        // is gone.
	        if (Parent.Model == null) return;
	        SetMissileActive(true);
        }
        
        /// <summary>
        /// 设置激活
        /// </summary>
        /// <param name="isactive"></param>
        public void SetMissileActive(bool isactive)
        {
	        // Deactivating halts physical translation before hiding and disabling collision;
	        // activating does not resume it.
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
        public override void Overwrite(LSComponent other)
        {
            // Nothing is copied when HasOverwrite(this) is true. If other is a different type,
            // only the base and custom overwrite run.
            if (HasOverwrite(this)) return;
            if (other is LSMissileLauncherBehavior)
            {
                LSMissileLauncherBehavior target = other as LSMissileLauncherBehavior;
                this.TriggerSkillID = target.TriggerSkillID;
                // The launch config is shared by reference; the parameter object, lists and
                // dictionary below are filled into this instance's own containers.
                this.MissileLaunch = target.MissileLaunch;
                if (target.MissileParam == null)
                {
                    this.MissileParam = null;
                }
                else
                {
                    if (this.MissileParam == null) this.MissileParam = new LSMissileLaunchingParam();
                    this.MissileParam.Overwrite(target.MissileParam);
                }
                if (target.listChildMissile == null)
                {
                    this.listChildMissile = null;
                }
                else
                {
                    if (this.listChildMissile == null) this.listChildMissile = new List<StructMissileLaunch.MissileParamData>();
                    this.listChildMissile.Overwrite(target.listChildMissile);
                }
                this.nCurChildDeleteCount = target.nCurChildDeleteCount;
                this.m_nCurKeyDownTimes = target.m_nCurKeyDownTimes;
                // Host and target references go through SnapshotHelper instead of being assigned
                // directly.
                this.m_parasiticHost = SnapshotHelper.Overwrite_LSEntity(this.m_parasiticHost, target.m_parasiticHost);
                this.m_target = SnapshotHelper.Overwrite_LSEntity(this.m_target, target.m_target);
                this.m_nDuration = target.m_nDuration;
                if (target.HitEntityTimesDic == null)
                {
                    this.HitEntityTimesDic = null;
                }
                else
                {
                    if (this.HitEntityTimesDic == null) this.HitEntityTimesDic = new Dictionary<long, int>();
                    this.HitEntityTimesDic.Overwrite(target.HitEntityTimesDic);
                }
                if (target.AutoAimEntityOneTurnList == null)
                {
                    this.AutoAimEntityOneTurnList = null;
                }
                else
                {
                    if (this.AutoAimEntityOneTurnList == null) this.AutoAimEntityOneTurnList = new List<long>();
                    this.AutoAimEntityOneTurnList.Overwrite(target.AutoAimEntityOneTurnList);
                }
                // Both hit counters are copied, so a restored launcher resumes its threshold
                // progress and its one-time secondary allowance.
                this.CurBeHitTimes = target.CurBeHitTimes;
                this.CreateLimite = target.CreateLimite;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
