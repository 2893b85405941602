using GameData;
using System;
using System.Collections.Generic;
using DeepCopy;
#if CLIENT_LOGIC
using UnityEngine;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameSystem;
using Assets.Scripts.Common;
using Com.Game.Module;
#endif

namespace BattleLogic
{
    [Snapshot]
    public class LSMonsterBehavior : LSBehavior
    {
        public ObjInfo objInfo;

        public LSMonsterBehavior()
            : base()
        {
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            CreateMainState();
            if (obj == null)
            {
                return;
            }
            ResetData(obj);
        }

        public override void InitBehaviorData()
        {
            BehaviorData.AddBehaviorData<BehaviorData_BeAttackShake>((int)EM_BehaviorData.BehaviorData_BeAttackShake);
            BehaviorData.AddBehaviorData<BehaviorData_Catch>((int)EM_BehaviorData.BehaviorData_Catch);
            BehaviorData.AddBehaviorData<BehaviorData_CommanderSurvive>((int)EM_BehaviorData.BehaviorData_CommanderSurvive);
            BehaviorData.AddBehaviorData<BehaviorData_HurtDisappear>((int)EM_BehaviorData.BehaviorData_HurtDisappear);
            BehaviorData.AddBehaviorData<BehaviorData_LockPath>((int)EM_BehaviorData.BehaviorData_LockPath);
            BehaviorData.AddBehaviorData<BehaviorData_SlowDown>((int)EM_BehaviorData.BehaviorData_SlowDown);
            BehaviorData.AddBehaviorData<BehaviorData_StandBeHitProtect>((int)EM_BehaviorData.BehaviorData_StandBeHitProtect);
            BehaviorData.AddBehaviorData<BehaviorData_BeAttack>((int)EM_BehaviorData.BehaviorData_BeAttack);
            BehaviorData.AddBehaviorData<BehaviorData_Visual>((int)EM_BehaviorData.BehaviorData_Visual);
            BehaviorData.AddBehaviorData<BehaviorData_Restricted>((int)EM_BehaviorData.BehaviorData_Restricted);
        }
        public override void InitBehaviorSystem()
        {
            base.InitBehaviorSystem();
            behaviorLogicManager.AddSystemToList<Behavior_BeAttackShake>();
            behaviorLogicManager.AddSystemToList<Behavior_CatchTarget>();
            behaviorLogicManager.AddSystemToList<Behavior_CommanderSurvive>();
            behaviorLogicManager.AddSystemToList<Behavior_HurtDisappear>();
            behaviorLogicManager.AddSystemToList<Behavior_SlowDown>();
            behaviorLogicManager.AddSystemToList<Behavior_Visual>();
            behaviorLogicManager.AddSystemToList<BehaviorSystem_Restricted>();
        }

        private void ResetData(object param)
        {
            StateMain.GotoSubState((int)GameData.LSEntityStateType.Idle);
            objInfo = param as ObjInfo;
            if (objInfo != null)
            {
                BehaviorData_LockPath PathBehaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_LockPath>((int)EM_BehaviorData.BehaviorData_LockPath);
                PathBehaviorData.IsLockPath = objInfo.isLockPath;
                PathBehaviorData.StartPos = objInfo.vecPos;
                PathBehaviorData.LockPathSpeed = objInfo.lockPathSpeed; 

                BehaviorData.IsAdsorb = objInfo.isAdsorb;
                if (objInfo.listBornParam != null && objInfo.listBornParam.Count > 0)
                    PathBehaviorData.EndPos = objInfo.listBornParam[0].VecEndPos;
                PathBehaviorData.LockPathSpeed = objInfo.lockPathSpeed;
                BehaviorData.IsSoliderMatrix = objInfo.isSoliderMatrix;
                if (objInfo.listBornParam != null)
                {
                    List<EntranceParam> entrancePraamList = new List<EntranceParam>();
                    for (int i = 0; i < objInfo.listBornParam.Count; ++i)
                    {
                        entrancePraamList.Add(new EntranceParam(objInfo.listBornParam[i]));
                    }

                    if (objInfo.isSoliderMatrix)
                    {
                        // 创建龙队队长进场状态
                        LSCommanderEntranceMainState state = new LSCommanderEntranceMainState(game, 0, null, this);
                        AddEntityState(LSStateType.Entrance, state);
                        state.Init(entrancePraamList);
                        PlugInMsgPipe(state);
                    }
                    else
                    {
                        // 创建进场状态
                        LSMonsterEntranceMainState state = new LSMonsterEntranceMainState(game, 0, null, this);
                        state.bornParamEvent = objInfo.eventCollection;
                        AddEntityState(LSStateType.Entrance, state);
                        state.Init(entrancePraamList);
                        PlugInMsgPipe(state);
                    }
                }

                if (StateMain != null && objInfo.strExtenAction != "")
                {
                    StateMain.EnableExtendAction = true;
                }

                List<GameData.EntranceParam> leaveParamList = Parent.BehaviorData.GetBehaviorData<BehaviorData_CommanderSurvive>(0).lstLeaveParam;
                if (objInfo.listLeaveParam != null)
                {
                    for (int i = 0; i < objInfo.listLeaveParam.Count; ++i)
                    {
                        leaveParamList.Add(new GameData.EntranceParam(objInfo.listLeaveParam[i]));
                    }
                }
            }

            if (Parent.Attribute.IsBoss)
            {
                LSBossSpecialState bossSpecialState = new LSBossSpecialState(game, 0, null, this);
                bossSpecialState.Init();
                AddEntityState(LSStateType.BossSpecial, bossSpecialState);
                PlugInMsgPipe(bossSpecialState);
            }

            //创建第二主状态
            if (StateHeroSpecial == null)
            {
                LSHeroSpecialState HeroSpecialState = new LSHeroSpecialState(game, 0, null, this);
                HeroSpecialState.Init();
                AddEntityState(LSStateType.HeroSpecial, HeroSpecialState);
                PlugInMsgPipe(HeroSpecialState);
            }
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);

            ResetData(param);
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();

            ClearData();
        }

        void ClearData()
        {
            objInfo = null;
        }

        private void CreateMainState()
        {
            // 创建主状态
            LSEntityMainState state = new LSMonsterEntityState(game, 0, null, this);
            AddEntityState(LSStateType.Main, state);
            state.Init();
            PlugInMsgPipe(state);
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            if (Parent.Kind == (int)EntityType.Npc)
            {
                Parent.EntityWorld.EntityCollection.AddNpc((LSEntity)Parent);
            }
            else if(Parent.Kind == (int)EntityType.Summon)
            {
                Parent.EntityWorld.EntityCollection.AddSummon((LSEntity)Parent);
            }
            else if(Parent.Kind == (int)EntityType.Bomb)
            {
                return;
            }
            else
            {
                Parent.EntityWorld.EntityCollection.AddMonster((LSEntity)Parent);
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (Parent.Kind == (int)EntityType.Npc)
            {
                Parent.EntityWorld.EntityCollection.RemoveNpc((LSEntity)Parent);
            }
            else if(Parent.Kind == (int)EntityType.Summon)
            {
                Parent.EntityWorld.EntityCollection.RemoveSummon((LSEntity)Parent);
            }
            else
            {
                Parent.EntityWorld.EntityCollection.RemoveMonster((LSEntity)Parent);
            }
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            if (Parent.IsBeCatching)
            {
                Parent.Killer = entity;
                return;
            }
            // 如果不能复活则回收

            if (Parent.EntityGroup != null && Parent.EntityGroup.listGroupBehaviorType != null
             && Parent.EntityGroup.listGroupBehaviorType.Contains(GroupBehaviorType.CheckDead)
             && !Parent.Attribute.CanRevive)
            {
                this.StateMain.GotoSubState((int)LSEntityStateType.DeclareDead_Die);
                return;
            }
            
            base.DoDead(type, entity);

            if (DeadType.TRANSFER == type)
            {
                // 进传送带不需要播放死亡动作，需要直接回收
                Parent.Destroy();
            }
            else if (type == DeadType.DAMAGES)
            {
                this.StateMain.GotoSubState((int)LSEntityStateType.DeadByDamage, true);
            }
            else
            {
                this.StateMain.GotoSubState((int)LSEntityStateType.Dead, true, type);
            }

            //弓箭手升级死亡事件
            List<LSEntity> autoTargetList = Parent.EntityWorld.EntityManager.GetEntityList();
            foreach (LSEntity target in autoTargetList)
            {
                if(target.DeadTri != null)
                    target.DeadTri.OnMonsterKilled(Parent.BuddyID, null, DgMsgID.LSArcherAddHappinessValue);
                if(target.AwakeTri != null)
                    target.AwakeTri.OnMonsterKilled(Parent.BuddyID, null, DgMsgID.LSArcherAddHappinessValue);
            }

            LSEntity entity2 =entity as LSEntity;
            game.ProcessGameMsg(Parent.EntityWorld, (uint)DgMsgID.LSMonsterDead, Parent, entity2, type);

            if (Parent.Owner != null && Parent.IsSummon == true && objInfo != null && !string.IsNullOrEmpty(objInfo.strSummonDeadEvent))
            {
                Parent.Owner.SkillLogic.ProcessMsg<string,int>((uint)DgMsgID.OnCommand_ChangeBuffStatus, objInfo.strSummonDeadEvent,
                    objInfo.intSummonDeadRemoveBuff, MsgDispatchDir.Brocast);
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        public override void PostInit()
        {

        }

        #region Boss Special
        public override void StartBerserk()
        {
            Parent.Director.SetBehavior("berserk");

            LSBehaviorComponentData data = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData);
            Parent.Transform.SpeedRadio = data.StateBossSpecial.GetMoveSpeedRadio();
            Parent.Model.ModifyAnimSpeed((int)EM_AnimSpeedModifyType.BeBerserk, data.StateBossSpecial.GetActionSpeedRadio());
        }

        public override void StopBerserk()
        {
            Parent.Director.SetBehavior("default");
            Parent.Transform.SpeedRadio = 1000;
            Parent.Model.ClearAnimSpeed((int)EM_AnimSpeedModifyType.BeBerserk);
        }

        public override int GetBerserkKeepTime()
        {
            LSBossSpecialState state = Parent.GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData).StateBossSpecial;
            if (state != null)
                return state.GetBerserkKeepTime();
            else
                return 0;
        }
        #endregion

        #region Commander Survive
        public void OnSomeoneStandUp(long buddyID)
        {
            if (StateMain != null)
            {
                StateMain.WaitDoCounterAttack = true;
            }
        }
        #endregion

        #region Common Trigger funcName
        public override void OnTriggerDisappear(string funcName)
        {
            switch (funcName)
            {
                case "Disappear":
                    this.DoDead(DeadType.DISAPPEAR);
                    break;
            }
        }
        #endregion

        public override void Update()
        {
            base.Update();
            if (isLockPath)
            {
                BehaviorData_LockPath data = Parent.BehaviorData.GetBehaviorData<BehaviorData_LockPath>((int)EM_BehaviorData.BehaviorData_LockPath);
                if (data.IsCompletePath)
                {
                    if (!data.IsTriggerSkill)
                    {
                        data.IsTriggerSkill = true;
                        if (objInfo != null && objInfo.triggerSkillID != 0)
                        {
                            Parent.LsSkill.RequestUseSkill(objInfo.triggerSkillID, false);
                        }
                    }
                }
            }
        }

        public void ReviveBySkill()
        {
            if (StateMain.CurSubState.StateID == (int)GameData.LSEntityStateType.Dead_DelayRevive)
            {
                StateMain.GotoSubState((int)GameData.LSEntityStateType.Revive);
            }
        }

        protected override void DoHurtChangeScale(GameData.XplCommon.AttackPhysEffect.HurtChangeScale hurtChangeScale)
        {
            // 改变实体体积
            if (Parent.EntityScaleComp != null)
            {
                Parent.EntityScaleComp.OnSizeChange(hurtChangeScale.m_nKeepTime, hurtChangeScale.m_nScaleTime, hurtChangeScale.m_nChangeScale, hurtChangeScale.m_nRestoreTime);
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return ;
            if (other is LSMonsterBehavior)
            {
                var tOther = other as LSMonsterBehavior;
                if(tOther.objInfo == null)
                {
                    objInfo = null;
                }
                else
                {
                    if (objInfo == null)
                        objInfo = Activator.CreateInstance(tOther.objInfo.GetType()) as ObjInfo;
                    objInfo.Overwrite(tOther.objInfo);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
