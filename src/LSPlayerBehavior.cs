using DeepCopy;
using GameData;
using System.Collections.Generic;
#if CLIENT_LOGIC
using UnityEngine;
using Game.Message.Msg;
using Assets.Scripts.GameLogic;
using Assets.Scripts.GameSystem;
using Assets.Scripts.Common;
#endif

namespace BattleLogic
{
    [Snapshot]
    public class LSPlayerBehavior : LSBehavior
    {
        public LSPlayerBehavior()
            : base()
        {
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            this.RegisterMsg<LSEntity>(LSMessageType.Entity.EnterMyTrap, OnSomeoneInMe);
            LSEntityMainState state1 = new LSHeroEntityState(game, 0, null, this);
            AddEntityState(LSStateType.Main, state1);
            state1.Init();
            PlugInMsgPipe(state1);

            LSState state2 = new LSHeroEntranceMainState(game, 0, null, this);
            AddEntityState(LSStateType.Entrance, state2);
            state2.Init();
            PlugInMsgPipe(state2);

            //创建第二主状态
            if (StateHeroSpecial == null)
            {
                LSHeroSpecialState HeroSpecialState = new LSHeroSpecialState(game, 0, null, this);
                HeroSpecialState.Init();
                AddEntityState(LSStateType.HeroSpecial, HeroSpecialState);
                PlugInMsgPipe(HeroSpecialState);
            }
        }
        public override void InitBehaviorData()
        {
            BehaviorData.AddBehaviorData<BehaviorData_BeAttackShake>((int)EM_BehaviorData.BehaviorData_BeAttackShake);
            BehaviorData.AddBehaviorData<BehaviorData_Catch>((int)EM_BehaviorData.BehaviorData_Catch);
            BehaviorData.AddBehaviorData<BehaviorData_HurtDisappear>((int)EM_BehaviorData.BehaviorData_HurtDisappear);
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
            behaviorLogicManager.AddSystemToList<Behavior_HurtDisappear>();
            behaviorLogicManager.AddSystemToList<Behavior_SlowDown>();
            behaviorLogicManager.AddSystemToList<Behavior_Visual>();
            behaviorLogicManager.AddSystemToList<BehaviorSystem_Restricted>();
        }


        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);

            StateMain.GotoSubState((int)GameData.LSEntityStateType.Idle);
            StateEntrance.GotoSubState((int)GameData.LSEntityStateType.PlayerEntrance);

            if (StateHeroSpecial != null)
            {
                StateHeroSpecial.GotoSubState((int)GameData.LSEntityStateType.HeroSpecialOpenGate);
            }
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
        }

        public override void Update()
        {
            base.Update();
            if(Parent.Attribute.IsAlive && BehaviorData.EnableGroundPick)
                game.GroundPickManager.CheckGroundEntity(Parent);
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            BehaviorData.EnableGroundPick = true;
            if (Parent.IsWatchEntity)
            {
                Parent.EntityWorld.EntityCollection.AddWatchPlayer((LSEntity)Parent);
            }
            else
            {
                Parent.EntityWorld.EntityCollection.AddPlayer((LSEntity)Parent);
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (Parent.Camp == (int)CampType.Watcher)
            {
                Parent.EntityWorld.EntityCollection.RemoveWatchPlayer((LSEntity)Parent);
            }
            else
            {
                Parent.EntityWorld.EntityCollection.RemovePlayer((LSEntity)Parent);
            }
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            if (Parent.IsBeCatching)
            {
                Parent.Killer = entity;
                return;
            }
            base.DoDead(type, entity);
            bool isAssist = false;
            if (type == DeadType.DAMAGES)
            {
                this.StateMain.GotoSubState((int)LSEntityStateType.Player_DieByDamage, false, isAssist);
            }
            else
            {
                this.StateMain.GotoSubState((int)LSEntityStateType.Player_Die, false, isAssist);
            }
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                string message = "死亡了！！！玩家seatid:" + Parent.SeatIndex + " 武将ID:" + Parent.TemplateID;
                game.DebugLogger.LogDebug(message, Parent.EntityWorld);
            }
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("死亡了！！！玩家seatid:{0} buddyID:{1}", Parent.SeatIndex, Parent.BuddyID));
            }

            Parent.EntityWorld.MatchFightRecord.AddDeadCamp(Parent.Camp);
            //玩家死亡检测防作弊回合是否结束
            game.WatcherActingManager.CheckWatcherActing(false);

            LSEntity entity2 = entity as LSEntity;
            game.ProcessGameMsg(Parent.EntityWorld, (uint)DgMsgID.LSHeroDead, Parent, entity2);
            this.Broadcast(DgMsgID.DgClientPlayerDead, (LSEntity)Parent, (long)Parent.SeatIndex, (long)Parent.TemplateID);
            game.GameModel.lastPlayerDeadPos = Parent.Transform.Pos;
        }

        public override bool CheckReviveTeamMate()
        {
            LSEntityStateType stateId = this.GetCurrentChildStateID();
            if (stateId == LSEntityStateType.Player_Revive || stateId == LSEntityStateType.Player_Helping)
            {
                return true;
            }
            List<LSEntity> pickList = game.GroundPickManager.GetPlayerList(Parent);
            if (pickList == null||pickList.Count==0)
            {
                return false;
            }
            for (int i = 0; i < pickList.Count; i++)
            {
                if (pickList[i].IsCharacter&&pickList[i].Attribute.IsDead && pickList[i].PlayerGUID!=Parent.PlayerGUID)
                {
                    Parent.TeamReviveComp.OnSendHelpReviveStart(pickList[i]);
                    return true;
                }
            }
            return false;
        }
        //有位置变化检测
        public override void DoPushItem()
        {
            var list = game.GroundPickManager.HasBrokenItem(Parent);
            if (list == null) return;
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].IsBrokenItem && list[i].GetComponent<LSBrokenEntityTriggerCheck>().CheckCanTriggerPushEvent(Parent))
                {
                    list[i].GetComponent<LSBrokenEntityTriggerCheck>().DoPush(Parent);
                }
            }
        }
        //无位置变化检测
        public override bool CheckHasPickDropItem()
        {
            GameData.LSEntityStateType stateID = this.GetCurrentChildStateID();
            LSEntityState child = StateMain.GetCurrentChildState();
            if (stateID == LSEntityStateType.PickDropEntity)
            {
                return true;
            }
            switch (stateID)
            {
                case LSEntityStateType.Player_PrepareSkill:
                case LSEntityStateType.Player_DoSkill:
                case LSEntityStateType.Player_DoingSkill:
                case LSEntityStateType.Player_AfterSkill:
                case LSEntityStateType.Player_WaitSwitch:
                case LSEntityStateType.Player_WaitAttack:
                    return false;

            }
            if (child._m_bAckFree)
            {
                return false;
            }
            LSEntity oClosetTar = null;
            List<LSEntity> enList = game.GroundPickManager.HasDropedItem(Parent, 0);
            if (enList == null || enList.Count == 0)
            {
                return false;
            }
            int count = 0;
            for (int i = 0; i < enList.Count; i++)
            {
                oClosetTar = enList[i];
                LSDropedItemBehavior behavior = oClosetTar.Behavior as LSDropedItemBehavior;
                if (behavior.Parent.TemplateID==0)
                {
                    continue;
                }
                CopyItemData data = (CopyItemData)behavior.m_dataItem;
                if (behavior.IsDropItemAutoPickup() || (data.nPicker > 0 && Parent.PosIndex != data.nPicker))
                {
                    continue;
                }
                switch (behavior.GetDropItemType())
                {
                    case (int)EM_ItemType.ET_DropItem_COIN:
                    case (int)EM_ItemType.ET_DropItem_EXP:
                    case (int)EM_ItemType.ET_DropItem_CAMPFIRE:
                    case (int)EM_ItemType.ET_DropItem_EXP_Limit:
                    case (int)EM_ItemType.ET_DropItem_DropGold:
                    case (int)EM_ItemType.ET_DropItem_PickBySelf:
                    case (int)EM_ItemType.ET_DropItem_GoldBlessing:
                    case (int)EM_ItemType.ET_DropItem_OBox:
                    case (int)EM_ItemType.ET_DropItem_ActorStone:
                    case (int)EM_ItemType.ET_DropItem_GodSpiritBox:
                    case (int)EM_ItemType.ET_DropItem_Power:
                    case (int)EM_ItemType.ET_DropItem_SkillBook:
                    case (int)EM_ItemType.ET_DropItem_HeroPiece:
                    case (int)EM_ItemType.ET_DropItem_DevilCollect:
                        ++count;
                        StateMain.GetCurrentChildState().GotoBrotherState((int)LSEntityStateType.PickDropEntity, oClosetTar);
                        return true;
                    default:
                        break;
                }
            }
            return false;
        }

        public override int GetCurrentInputDirectional()
        {
            //如果不是本人输入
            if (Parent.CommandHandler == null)
                return 0;

            int angle = Parent.CommandHandler.moveAngle;

            if (angle < 0) return 0;

            List<InputDirectional> list = DataLayer.Instance.commonData.GetInputDirectional();

            for(int i = 0;i < list.Count;i++)
            {
                InputDirectional data = list[i];

                if (data.angelMax < data.angelMin)
                {
                    if (angle >= data.angelMin || angle <= data.angelMax)
                        return data.id;
                }
                else
                {
                    if (angle >= data.angelMin && angle <= data.angelMax)
                        return data.id;
                }
            }

            return base.GetCurrentInputDirectional();
        }

        protected override void DoHurtChangeScale(GameData.XplCommon.AttackPhysEffect.HurtChangeScale hurtChangeScale)
        {
            // 改变实体体积
            if (Parent.EntityScaleComp != null)
            {
                Parent.EntityScaleComp.OnSizeChange(hurtChangeScale.m_nKeepTime, hurtChangeScale.m_nScaleTime, hurtChangeScale.m_nChangeScale, hurtChangeScale.m_nRestoreTime);
            }
        }
        public void OnSomeoneInMe(LSEntity objEntity)
        {
            Parent.HudComp.OnSomeoneInMe(objEntity);
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return ;
            if (other is LSPlayerBehavior)
            {
                var tOther = other as LSPlayerBehavior;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
