/*
 * Entity states for picking up a dropped item, standing up after a fall, and pushing an item. The
 * pick-up state plays the item's pick-up acting and hands the item to its behavior when the acting
 * ends. The stand-up state either fires a shock skill or plays a rise acting, and it manages
 * stand-up protection. The push states form a sub-machine under PushItemMain that runs idle, then
 * move, then release, then the main idle state, carrying the pushed entity and a second entity as
 * parameters. Each Overwrite returns early when HasOverwrite(this) is true, otherwise copies this
 * class's own fields from a same-class state, then calls the base and Overwrite_Custom.
 */
using System;
using GameData;
using libLockstep;

namespace BattleLogic
{
  [DeepCopy.Snapshot]
    public class LSEntityState_PickupItem : LSEntityState
    {
        /// <summary>
        /// The acting looked up by the item's pick-up show name. A null result logs an error and
        /// sends the entity back to idle.
        /// </summary>
        private XplActTemplate.StructActTemplate m_acting;
        /// <summary>
        /// The item entity passed as the first state parameter. OnActingNormalEnd hands it to the
        /// item behavior, and Overwrite maps it through SnapshotHelper instead of assigning it.
        /// </summary>
        protected LSEntity m_entityItem = null;

        public LSEntityState_PickupItem()
        {

        }

        public LSEntityState_PickupItem(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// The steady flag and ackFree are set before any check, so every early return below still
        /// leaves them set until OnStateEnd clears them. A first parameter whose string form is "0"
        /// logs an error and stops; any other first parameter is cast to LSEntity, and that cast
        /// throws for a different type.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            if (null != Parent.SteadyComp)
                Parent.SteadyComp.OnToBeSteady(true);
            ackFree = true;
            if (parameter[0].ToString() == "0")
            {
                LSLog.LogError("远程拾取没有数据");
                return;
            }
            m_entityItem = (LSEntity)parameter[0];
            if (null == m_entityItem)
                return;
            if (Parent == null)
                return;
            // Expects the item's Behavior to be a LSDropedItemBehavior; the as cast gives null
            // otherwise.
            LSDropedItemBehavior itembehavior = m_entityItem.Behavior as LSDropedItemBehavior;
            // The acting is only checked for existence here; PlayActiveActing below looks it up
            // again by the same name.
            m_acting = Parent.BehaviorData.GetActiveActing(itembehavior.GetPickUpShowName());
            if (m_acting == null)
            {
                LSLog.LogError(Parent.PlayerName + "PickUp动作没有表演");
                GotoBrotherState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
                return;
            }
            Parent.Behavior.PlayActiveActing(itembehavior.GetPickUpShowName());
        }

        /// <summary>
        /// Switches to idle first and then tells the item behavior that Parent picked it up.
        /// m_entityItem is still set at that point because OnStateEnd does not clear it.
        /// </summary>
        public override void OnActingNormalEnd(string strName)
        {
            GotoBrotherState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
            if (m_entityItem != null)
            {
                // The behavior is found through GetComponent here, and a missing behavior or one
                // of another type skips the pick-up call.
                LSDropedItemBehavior itembehavior = m_entityItem.GetComponent<LSBehavior>() as LSDropedItemBehavior;
                if (itembehavior != null)
                    itembehavior.OnPickUpItem(Parent);
            }
        }

        /// <summary>
        /// Undoes the steady flag and ackFree set in OnStateBegin before the base end runs.
        /// </summary>
        protected override void OnStateEnd()
        {
            if (null != Parent.SteadyComp)
                Parent.SteadyComp.OnToBeSteady(false);

            ackFree = false;
            base.OnStateEnd();
        }

        /// <summary>
        /// m_acting is taken by reference, while the item entity goes through
        /// SnapshotHelper.Overwrite_LSEntity.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;

            if (other is LSEntityState_PickupItem)
            {
                var es = other as LSEntityState_PickupItem;
                m_acting = es.m_acting;
                m_entityItem = SnapshotHelper.Overwrite_LSEntity(m_entityItem, es.m_entityItem);
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

  [DeepCopy.Snapshot]
    public class LSEntityState_StandUp : LSEntityState
    {
        /// <summary>
        /// m_eleAct holds the animation name bound to the acting's Act1 symbol. OnStateBegin resets
        /// it to null each time before choosing an acting.
        /// </summary>
        private GameData.XplActTemplate.StructActTemplate m_acting = null;
        private string m_eleAct = null;

        public LSEntityState_StandUp()
        {
            
        }

        public LSEntityState_StandUp(LSGame game, int stateid, LSState parent)
            :base(game,stateid,parent)
        { 
        }

        /// <summary>
        /// Registers OnKeyDown for INFORMATION_KEY_DOWN once, at state init rather than at each
        /// begin.
        /// </summary>
        protected override void OnStateInit()
        {
            RegisterMsg<InputKeyDefine>((int)LSEntityMsg.INFORMATION_KEY_DOWN, OnKeyDown);

        }

        /// <summary>
        /// When parameter 0 is present and not null it must be a bool, since the cast throws
        /// otherwise, and it sets hitBack. When it is absent or null, hitBack keeps whatever value
        /// it had before.
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            /*
             * [0] 表示是否为击退状态
             */
            base.OnStateBegin(parameter);
            m_eleAct = null;
            if (parameter.Length >= 1 && parameter[0] != null)
            {
                hitBack = (bool)parameter[0];
            }

            if(Parent.GravityComp != null)
                Parent.GravityComp.OnClearFloatValue();

            //开启起身保护
            if (Parent.Attribute.StandUpProtect && !Parent.CountProtectComp.IsInSkillProtect)
            {
                // Protection turns on only when the attribute allows stand-up protection, no skill
                // protection is active and the protection has not been broken; RefreshHpProtect is
                // then given 0.
                if (!Parent.CountProtectComp.GetBrokeProtect())
                {
					Parent.CountProtectComp.SetProtect(true);
					Parent.CountProtectComp.RefreshHpProtect(0);
                }
            }

            // Reset on every stand-up, whether or not protection was turned on above.
            Parent.CountProtectComp.SetCanBeAttackByGroundAttackingTime(0);
			
            Parent.Behavior.ClearBeDownAttackedNum();

            // When shock-on-stand-up applies and the skill request succeeds, no rise acting plays.
            // A failed request falls through to the normal rise below.
            if(IsShockWhileStandUp() && DoShockAttack())
            {

            }
            //下面都是普通的非震斗起身
            else
            {
                // A hit-back rise tries Qishen_01 and then Qishen_02, while a plain rise uses only
                // Qishen_02. With no acting found, the state goes straight to idle. Otherwise the
                // Act1 symbol of the found acting plays, and its animation name is read back from
                // CurActing.
                if (hitBack)    //动作区分
                {
                    m_acting = BehaviorData.GetActiveActing("Qishen_01");
                    if (m_acting == null)
                    {
                        m_acting = BehaviorData.GetActiveActing("Qishen_02");
                        if (m_acting == null)
                        {
                            GotoBrotherState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
                            return;
                        }

                        Parent.Behavior.PlayActiveActingAnim("Act1", m_acting);
                        m_eleAct = Parent.BehaviorData.CurActing.GetActingAnimNameBySymbolName("Act1");
                    }
                    else
                    {
                        Parent.Behavior.PlayActiveActingAnim("Act1", m_acting);
                        m_eleAct = Parent.BehaviorData.CurActing.GetActingAnimNameBySymbolName("Act1");
                    }
                }

                else
                {
                    m_acting = BehaviorData.GetActiveActing("Qishen_02");
                    if (m_acting == null)
                    {
                        GotoBrotherState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
                        return;
                    }
                    Parent.Behavior.PlayActiveActingAnim("Act1", m_acting);
                    m_eleAct = Parent.BehaviorData.CurActing.GetActingAnimNameBySymbolName("Act1");

                }
            }
        }

        /// <summary>
        /// True only when the main state allows shock on stand-up and GetShockSkillID returns
        /// something other than SKL_INVALID.
        /// </summary>
        private bool IsShockWhileStandUp()
        {
            if(false == Behavior.StateMain.EnableShockWhileStandUp)
                return false;

            int shockID = Parent.LsSkill.GetShockSkillID();
            if(shockID == GlobleDefine.SKL_INVALID)
                return false;

            return true;
        }

        /// <summary>
        /// Requests the id from GetShockOrCounterID, not the GetShockSkillID checked above. The
        /// boolean result decides whether the rise acting is skipped.
        /// </summary>
        private bool DoShockAttack()
        {
            return Parent.LsSkill.RequestUseSkill(Parent.LsSkill.GetShockOrCounterID(), true, false, true);
        }

        public override void OnActingNormalEnd(string strName)
        {
            GotoBrotherState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
        }

        /// <summary>
        /// Unless the protection was broken, starts the configured alpha twinkle, using the
        /// stand-up protection attribute's value. The protection time is then set from that same
        /// attribute, the protection turned on at begin is lifted, and a monster behavior is told
        /// which entity stood up.
        /// </summary>
        protected override void OnStateEnd()
        {
            //动态起身ID
            if(!Parent.CountProtectComp.GetBrokeProtect())
            {
                if (Parent.EntityWorld.twinkleManager != null)
                    Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, Parent, 0, (int)Parent.Attribute.GetAttr(AttrID.PROP_VALUE_CALC_STANDUPPROTEC));
            }
            
            //设置起身保护时间
            Parent.CountProtectComp.SetProtectTime((int)Parent.Attribute.GetAttr(AttrID.PROP_VALUE_CALC_STANDUPPROTEC), true); 
            //解除无敌
			Parent.CountProtectComp.SetProtect(false); 

            //怪物起身后解除其他人的首领状态
            LSMonsterBehavior monsterBehavior = Parent.GetComponent<LSBehavior>() as LSMonsterBehavior;
            if (monsterBehavior != null)
                monsterBehavior.OnSomeoneStandUp(Parent.BuddyID);

            // The three free flags are cleared on leaving. This class reads and clears them but
            // does not set them.
            runFree = false;
            ackFree = false;
            parryFree = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
  
        }

        /// <summary>
        /// While runFree is set, any non-zero direction leaves for the run state and passes that
        /// direction on; bIsRun plays no part.
        /// </summary>
        public override void DirectInput(LSVector dir, bool bIsRun)
        {
            if (runFree)
            {
                if (dir != LSVector.Zero)
                {
                    GotoBrotherState((int)GameData.LSEntityStateType.STATE_RUN, dir); //起身有方向操作切换到跑步
                }
            }
        }

        /// <summary>
        /// The base handler runs first. Then, with ackFree, the first attack slot goes to the
        /// no-acting attack state, and with parryFree, the parry slot goes to a roll.
        /// </summary>
        public override void OnKeyDown(InputKeyDefine input)
        {
            base.OnKeyDown(input);
            if (ackFree)
            {
                if (InputKeyDefine.SLOT1_ACK == input)
                {
                    GotoBrotherState((int)GameData.LSEntityStateType.PLAYER_STATE_ACK_NOACT);
                }
            }
            if (parryFree)
            {
                if (InputKeyDefine.SLOT2_PARRY == input)
                {
                    GotoBrotherState((int)GameData.LSEntityStateType.STATE_Roll);
                }
            }
        }

        /// <summary>
        /// Copies the acting and its animation name; hitBack and the free flags are not copied
        /// here.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;

            if (other is LSEntityState_StandUp)
            {
                var es = other as LSEntityState_StandUp;
                m_acting = es.m_acting;
                m_eleAct = es.m_eleAct;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
  [DeepCopy.Snapshot]
  public class LSEntityState_PushItemBase : LSEntityState
  {
    /// <summary>
    /// pushItemEntity is the entity with the PushComponent that gets pushed. brokenItemEntity is
    /// moved with the same velocity as the player. Both come from the state parameters and are
    /// handed on to each following push state.
    /// </summary>
    protected LSEntity pushItemEntity;
    protected LSEntity brokenItemEntity;

    public LSEntityState_PushItemBase()
    {

    }

    public LSEntityState_PushItemBase(LSGame game, int stateid, LSState parent)
      : base(game, stateid, parent)
    {
    }


    /// <summary>
    /// Parameters 0 and 1 are read with as, so anything that is not an entity gives null.
    /// </summary>
    protected override void OnStateBegin(object[] parameter)
    {
      base.OnStateBegin(parameter);

      int index = 0;
      if (parameter != null && parameter.Length >= 1)
      {
        pushItemEntity = parameter[index] as LSEntity;
      }

      index = 1;
      if (parameter != null && parameter.Length >= 2)
      {
        brokenItemEntity = parameter[index] as LSEntity;
      }

      // A missing entity logs and goes idle, but the method does not return. Subclasses'
      // OnStateBegin still runs after this, so they check for null themselves; with both entities
      // missing, GoIdle runs twice.
      if (null == pushItemEntity)
      {
        LSLog.LogError(GetType().Name + " : parameter error");
        GoIdle();
      }

      if (null == brokenItemEntity)
      {
        LSLog.LogError(GetType().Name + " : brokenItemEntity error");
        GoIdle();
      }
    }

    protected override void OnStateEnd()
    {
      base.OnStateEnd();
    }

    /// <summary>
    /// Passes both entities to the release state, whose base OnStateBegin reads them again.
    /// </summary>
    protected void GoRelease()
    {
      GotoBrotherState((int)GameData.LSEntityStateType.STATE_PUSHITEM_RELEASE, pushItemEntity, brokenItemEntity); 
    }

    /// <summary>
    /// Goes through the entity's main state rather than GotoBrotherState, so it leaves the whole
    /// push sub-machine and not just this sub-state.
    /// </summary>
    protected void GoIdle()
    {
      Behavior.StateMain.GotoSubState((int)GameData.LSEntityStateType.GOD_STATE_IDLE);
    }

    /// <summary>
    /// In any push sub-state, each update returns to idle as soon as the entity's AI is enabled.
    /// </summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();
      if(GetEntity().AISystem.GetEnableAI())
      {
        GoIdle();
      }
    }
    /// <summary>
    /// Both entities are mapped through SnapshotHelper rather than assigned.
    /// </summary>
    public override void Overwrite(LSState other)
    {
        if (HasOverwrite(this)) return;

        if (other is LSEntityState_PushItemBase)
        {
            var es = other as LSEntityState_PushItemBase;
            pushItemEntity = SnapshotHelper.Overwrite_LSEntity(pushItemEntity, es.pushItemEntity);
            brokenItemEntity = SnapshotHelper.Overwrite_LSEntity(brokenItemEntity ,es.brokenItemEntity);
        }

        base.Overwrite(other);
        Overwrite_Custom(other);
    }

  }
  [DeepCopy.Snapshot]
  public class LSEntityState_PushItemIdle : LSEntityState_PushItemBase 
	{
    /// <summary>
    /// Kept only to forward the begin parameters to the move state.
    /// </summary>
    [IgnoreSnapshot]
    object[] parameters;
    
    public LSEntityState_PushItemIdle()
    {
      
    }

    public LSEntityState_PushItemIdle (LSGame game, int stateid, LSState parent )
      : base(game, stateid, parent)
    {
    }


    /// <summary>
    /// Places the player 300 along x from the broken item's position and marks the local player's
    /// input angle as changed. It then moves straight on to the move state with the same
    /// parameters. Without a broken item it stops before all of this and stays in idle.
    /// </summary>
    protected override void OnStateBegin(object[] parameter)
    {      
      base.OnStateBegin(parameter);
	  
      parameters = parameter;   
      if (null == brokenItemEntity)
        return;
      LSVector pos = brokenItemEntity.Transform.Pos;
      pos.x += 300;
      Parent.Transform.SetPos(pos, true);
      
      // angleChanged is set only for the local player, and only when both the framework and its
      // input exist.
      if (Parent.IsLocalPlayer)
      {
        if (game.lsFramework != null && game.lsFramework.GameInput != null)
          game.lsFramework.GameInput.angleChanged = true;
      }
      GotoBrotherState((int)GameData.LSEntityStateType.STATE_PUSHITEM_MOVE, parameters);
    }
	 

    public override void OnKeyDown(InputKeyDefine input)
    {
       base.OnKeyDown(input);
    }

    public override void DirectInput(LSVector dir, bool bIsRun = true)
    {
      base.DirectInput(dir, bIsRun);
    }

    private void PlayPushIdleAction()
    {
      Behavior.PlayActiveActing("Idle");
    }

    protected override void OnStateEnd()
    {
      base.OnStateEnd();
    }

    public override void Overwrite(LSState other)
    {
        if (HasOverwrite(this)) return;

        if (other is LSEntityState_PushItemIdle)
        {
            var es = other as LSEntityState_PushItemIdle;
        }

        base.Overwrite(other);
        Overwrite_Custom(other);
    }
  }
  [DeepCopy.Snapshot]
  public class LSEntityState_PushItemMain : LSEntityState_PushItemBase 
	{
    public LSEntityState_PushItemMain()
    {
      
    }

    public LSEntityState_PushItemMain (LSGame game, int stateid, LSState parent )
      : base(game,stateid,parent)
    {
    }

    /// <summary>
    /// Adds the idle, move and release sub-states, then runs the base init.
    /// </summary>
    protected override void OnStateInit()
    {
      AddSubState(LSEntityStateFactory.CreateState(game, GameData.LSEntityStateType.STATE_PUSHITEM_Idle, this));
      AddSubState(LSEntityStateFactory.CreateState(game, GameData.LSEntityStateType.STATE_PUSHITEM_MOVE, this));
      AddSubState(LSEntityStateFactory.CreateState(game, GameData.LSEntityStateType.STATE_PUSHITEM_RELEASE, this));
       base.OnStateInit();
    }

    /// <summary>
    /// Every entry starts in the idle sub-state with the same parameters, so each sub-state reads
    /// the same two entities.
    /// </summary>
    protected override void OnStateBegin(object[] parameter)
    {
      base.OnStateBegin(parameter);

      GotoSubState((int)GameData.LSEntityStateType.STATE_PUSHITEM_Idle, parameter); 
    }


    public override void OnAnimateEnd(string strName)
    {
      base.OnAnimateEnd(strName);
      if (pushItemEntity != null)
      {
      }
    }

    /// <summary>
    /// Faces right when Parent's x is greater than the pushed item's x.
    /// </summary>
    private void SetFaceRight()
    {
      Parent.Transform.FaceRight = Parent.Transform.Pos.x > pushItemEntity.Transform.Pos.x;
    }

    public override void Overwrite(LSState other)
    {
        if (HasOverwrite(this)) return;

        if (other is LSEntityState_PushItemMain)
        {
            var es = other as LSEntityState_PushItemMain;
        }

        base.Overwrite(other);
        Overwrite_Custom(other);
    }
  }

  [DeepCopy.Snapshot]
  public class LSEntityState_PushItemMove : LSEntityState_PushItemBase 
	{
    public LSEntityState_PushItemMove()
    {
      
    }

    public LSEntityState_PushItemMove (LSGame game, int stateid, LSState parent )
      : base(game,stateid,parent)
    {
      
    }

    /// <summary>
    /// With the pushed entity missing, nothing starts. A dead pushed entity finishes at once as not
    /// completed. Otherwise, when it has a push component, this plays the push acting, starts the
    /// component's move and disables pick-up of the entity by its PID in Parent's world.
    /// </summary>
    protected override void OnStateBegin(object[] parameter)
    {
      base.OnStateBegin(parameter);

      if (null == pushItemEntity)
        return;
      if (!pushItemEntity.Attribute.IsAlive)
      {
        PlayerPushFinish(false);
        return;
      }
      if (null != pushItemEntity && null != pushItemEntity.PushComponent)
      {
        PlayPushActing();
        pushItemEntity.PushComponent.OnMoveStart();
        game.ProcessGameMsg<int>(Parent.EntityWorld, (int)MSG.MSG_DISABLE_PICKUP, pushItemEntity.PID);
      }


      if (Parent.IsLocalPlayer)
      {
        if (game.lsFramework != null && game.lsFramework.GameInput != null)
        {
          game.lsFramework.GameInput.angleChanged = true;
        }
      }
    }

    /// <summary>
    /// However the state is left: stops the broken entity and tells it Parent's BuddyID no longer
    /// owns it; zeroes the component's check velocity, pushes with zero and ends the component's
    /// move.
    /// </summary>
    protected override void OnStateEnd()
    {
      base.OnStateEnd();
     
      if (null != brokenItemEntity)
      {
        brokenItemEntity.Transform.SetVelAndDir(LSVector.Zero, false);
        brokenItemEntity.ProcessMsg((int)GameData.LSEntityMsg.LSINTERACT_BROKEN_UNOWNER,Parent.BuddyID);
      }
      if (pushItemEntity != null && pushItemEntity.PushComponent != null)
      {
               
        //进行推动更新 实现推动效果即不推动
         pushItemEntity.PushComponent.SetCheckBrokenEntityVel(LSVector.Zero);
        pushItemEntity.PushComponent.Push(Parent, LSVector.Zero);
        pushItemEntity.PushComponent.OnMoveEnd();
      }
    }

    /// <summary>
    /// Each update checks again using the normalized current velocity, so the push goes on while
    /// the player keeps moving. DirectInput checks with the raw input direction instead.
    /// </summary>
    protected override void OnUpdate()
    {
      base.OnUpdate();
      CheckPushState(Parent.Transform.Vel.normalized);
    }

    public override void DirectInput(LSVector dir , bool bIsRun = true)
    {
      CheckPushState(dir);
    }

    /// <summary>
    /// Checks run in this order. A dead pushed entity ends the push as not completed. BrokenCanMove
    /// false freezes both entities for this call. Either axis at its limit freezes both and
    /// finishes the push as completed. A positive x direction freezes both and ends the push as not
    /// completed. Otherwise the requested velocity, with any blocked axis set to 0, is applied.
    /// </summary>
    void CheckPushState(LSVector dir)
    {
      //死亡之后离开
      if (!pushItemEntity.Attribute.IsAlive)
      {
        PlayerPushFinish(false);
        return;
      }
      //远程交互控制进行中的实体移动
      if (!Parent.BrokenCanMove)
      {
        Parent.Transform.SetVelAndDir(LSVector.Zero, false);
        brokenItemEntity.Transform.SetVelAndDir(LSVector.Zero, false);

        pushItemEntity.PushComponent.SetCheckBrokenEntityVel(LSVector.Zero);

        return;
      }
      if (null != pushItemEntity && null != pushItemEntity.PushComponent)
      {
        // Each axis is the direction times the component's speed divided by 10000. For example,
        // dir.x −1 with speed 20000 requests x = −2.
        LSVector tempVel = LSVector.Zero;

        //物体速度请求值
        tempVel.x = dir.x * pushItemEntity.PushComponent.speed / 10000;
        tempVel.z = dir.z * pushItemEntity.PushComponent.speed / 10000;
        // Tested with the requested values before any axis is zeroed. Either axis at its limit
        // finishes the push as completed.
        if (pushItemEntity.PushComponent.IsMoveMaxX(tempVel.x) || pushItemEntity.PushComponent.IsMoveMaxZ(tempVel.z))
        {
          Parent.Transform.SetVelAndDir(LSVector.Zero, false);
          brokenItemEntity.Transform.SetVelAndDir(LSVector.Zero, false);

          pushItemEntity.PushComponent.SetCheckBrokenEntityVel(LSVector.Zero);
          pushItemEntity.PushComponent.Push(Parent, LSVector.Zero);
          PlayerPushFinish(true);
        }
        else
        {
          if (!pushItemEntity.PushComponent.CanMoveX(tempVel.x))
          {
            tempVel.x = 0;
          }

          if (!pushItemEntity.PushComponent.CanMoveZ(tempVel.z))
          {
            tempVel.z = 0;
          }
          // An x of zero or below reaches the movement below; only an x above zero ends the push.
          if (dir.x  < 0)
          {
            /*
             * 向左拉
             */
          }
          //判断推的过程中是否转身持续推动
          else if (dir.x > 0)
          {
            Parent.Transform.SetVelAndDir(LSVector.Zero, false);
            brokenItemEntity.Transform.SetVelAndDir(LSVector.Zero, false);

            pushItemEntity.PushComponent.SetCheckBrokenEntityVel(LSVector.Zero);
            pushItemEntity.PushComponent.Push(Parent, LSVector.Zero);
            PlayerPushFinish(false);
            return;
          }
          // FaceRight is true when the pushed entity is at or left of Parent's x. Parent and the
          // broken entity get the same velocity, so they move together, and the component keeps
          // that velocity as well.
          Parent.Transform.FaceRight = pushItemEntity.Transform.Pos.x <= Parent.Transform.Pos.x;
          Parent.Transform.SetVelAndDir(tempVel, true);
          //获取破损物件移动速度对应玩家移动速度
          brokenItemEntity.Transform.SetVelAndDir(tempVel, true);

          //将移动速度赋予跟随物件速度用于被挤压后物件不会继续移动
          pushItemEntity.PushComponent.SetCheckBrokenEntityVel(tempVel);

          pushItemEntity.PushComponent.Push(Parent, tempVel);
        }
      }
    }

    private void PlayPushActing()
    {
      Behavior.PlayActiveActing("PushItem");
    }

    /// <summary>
    /// Only a completed push re-enables pick-up, sends the push-finish game message and notifies
    /// the pushed and broken entities. In both cases the BrokenComplete event is updated with the
    /// result, and the state moves to release.
    /// </summary>
    private void PlayerPushFinish(bool isPushFinish)
    {
      if (isPushFinish)
      {
        //可以恢复倒地爆炸
        game.ProcessGameMsg<int>(Parent.EntityWorld, (int)MSG.MSG_ENABLE_PICKUP, pushItemEntity.PID);
        //移动结束
        game.ProcessGameMsg<int>(Parent.EntityWorld, (int)MSG.MSG_PLAYER_PUSH_FINISH, pushItemEntity.PID);
        pushItemEntity.ProcessMsg((int)LSEntityMsg.LSINTERACT_PUSH_FINISH);
        //物件损坏恢复uiHeadName
        brokenItemEntity.ProcessMsg((int)GameData.LSEntityMsg.MSG_PUSH_FINISH);
        //在推物件恢复UiHeadName
        pushItemEntity.ProcessMsg((int)GameData.LSEntityMsg.MSG_PUSH_FINISH);
      }

      //EventDispatch PlayerPushFinish
      game.GameEventManager.UpdateEventData(GameEventType.BrokenComplete, brokenItemEntity.PID, isPushFinish);

      GoRelease();
    }

    public override void Overwrite(LSState other)
    {
        if (HasOverwrite(this)) return;

        if (other is LSEntityState_PushItemMove)
        {
            var es = other as LSEntityState_PushItemMove;
        }

        base.Overwrite(other);
        Overwrite_Custom(other);
    }
  }

  [DeepCopy.Snapshot]
  public class LSEntityState_PushItemRelease : LSEntityState_PushItemBase 
  {
    /// <summary>
    /// Frames left before going idle. Overwrite copies it, so a restored state carries on from the
    /// same count.
    /// </summary>
    int waitFrameCount;
    public LSEntityState_PushItemRelease()
    {
    }

    public LSEntityState_PushItemRelease (LSGame game, int stateid, LSState parent )
      : base(game,stateid,parent)
    {
    }

    protected override void OnStateBegin(object[] parameter)
    {
      // A fifth of FRAME_RATE by integer division; for example, a FRAME_RATE of 30 gives 6 frames.
      waitFrameCount = libLockstep.Config.FRAME_RATE / 5;
      base.OnStateBegin(parameter);
    }

    protected override void OnStateEnd()
    {
      base.OnStateEnd();
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();
      // Counts down once per update and goes idle at zero or below. A FRAME_RATE under 5 gives 0,
      // which leaves on the first update.
      waitFrameCount--;
      if(waitFrameCount <= 0)
      {
        GoIdle();
      }
    }

    public override void Overwrite(LSState other)
    {
        if (HasOverwrite(this)) return;

        if (other is LSEntityState_PushItemRelease)
        {
            var es = other as LSEntityState_PushItemRelease;
            waitFrameCount = es.waitFrameCount;
        }

        base.Overwrite(other);
        Overwrite_Custom(other);
    }

  }
}
