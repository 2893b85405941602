/*
 * Drives a pit entity whose activation rule comes from its template. Init and pool reuse both
 * build the entrance state and leave params from spawn data, then ParseData reads activeKey,
 * activeValue and, for key 2, an idle action name. Attacks move the main state into PitActive,
 * entities entering or leaving drive PitChange with a count, and CheckActiveComplete tests
 * progress against the stored rule. Only characters may activate the pit, and death sends an
 * LSPitDead game message.
 */
using DeepCopy;
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSPitBehavior : LSBehavior
    {
        /// <summary>
        /// Activation rule from the template: CheckActiveComplete needs a matching key and a value
        /// of at least activeValue.
        /// </summary>
        int activeKey;
        int activeValue;

        /// <summary>
        /// First entry of the template's change-state list, read only when activeKey is 2; passed
        /// along with Idle when a pooled pit restarts.
        /// </summary>
        string idleAction;
        public LSPitBehavior()
            : base()
        {
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            LSState state = new LSPitMainState(game, 0, null, this);
            AddEntityState(LSStateType.Main, state);
            state.Init();
            PlugInMsgPipe(state);

            this.InitData(obj);
            // A newly made pit reads its template as a pooled one does (InitOnGetFromPool).
            ParseData();
        }

        public override void InitBehaviorData()
        {
            // InitData later fetches the CommanderSurvive entry by this same enum key to append
            // leave params.
            BehaviorData.AddBehaviorData<BehaviorData_Catch>((int)EM_BehaviorData.BehaviorData_Catch);
            BehaviorData.AddBehaviorData<BehaviorData_CommanderSurvive>((int)EM_BehaviorData.BehaviorData_CommanderSurvive);
            BehaviorData.AddBehaviorData<BehaviorData_SlowDown>((int)EM_BehaviorData.BehaviorData_SlowDown);
            BehaviorData.AddBehaviorData<BehaviorData_BeAttack>((int)EM_BehaviorData.BehaviorData_BeAttack);
        }

        public override void InitBehaviorSystem()
        {
            base.InitBehaviorSystem();
            behaviorLogicManager.AddSystemToList<Behavior_CatchTarget>();
            behaviorLogicManager.AddSystemToList<Behavior_CommanderSurvive>();
            behaviorLogicManager.AddSystemToList<Behavior_SlowDown>();
        }

        void InitData(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // 创建进场状态
            LSMonsterEntranceMainState state = new LSMonsterEntranceMainState(game, 0, null, this);
            AddEntityState(LSStateType.Entrance, state);

            ObjInfo info = obj as ObjInfo;
            if (info != null && info.listBornParam != null)
            {
                List<GameData.EntranceParam> entrancePraamList = new List<GameData.EntranceParam>();
                for (int i = 0; i < info.listBornParam.Count; ++i)
                {
                    entrancePraamList.Add(new GameData.EntranceParam(info.listBornParam[i]));
                }
                state.Init(entrancePraamList);
            }

            if (info != null && info.listLeaveParam != null)
            {
                // Leave params are appended to the list held in CommanderSurvive data; nothing in
                // this class clears that list.
                List<GameData.EntranceParam> leaveParamList = Parent.BehaviorData.GetBehaviorData<BehaviorData_CommanderSurvive>((int)EM_BehaviorData.BehaviorData_CommanderSurvive).lstLeaveParam;
                for (int i = 0; i < info.listLeaveParam.Count; ++i)
                {
                    leaveParamList.Add(new GameData.EntranceParam(info.listLeaveParam[i]));
                }
            }

            PlugInMsgPipe(state);
        }

        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);

            this.InitData(param);
            ParseData();
            // Idle is entered with idleAction, so a key-2 pit restarts in the template's first
            // change state; for other keys idleAction keeps any earlier value.
            StateMain.GotoSubState((int)LSEntityStateType.Idle, idleAction);
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            Parent.EntityWorld.EntityCollection.AddPit((LSEntity)Parent);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.EntityCollection.RemovePit((LSEntity)Parent);
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            base.DoDead(type, entity);
            // The death cause is passed into PitDead, then the game message carries the killer,
            // which is null when none was given.
            StateMain.GotoSubState((int)LSEntityStateType.PitDead, type);
            LSEntity entity2 = entity as LSEntity;
            game.ProcessGameMsg(Parent.EntityWorld, (uint)DgMsgID.LSPitDead, Parent, entity2);
        }

        public override void BeAttack(LSEntity attacker, LSDamageData damageData, bool bIsSameDir = false)
        {
            // No base.BeAttack call: a hit only drives activation and a shake, and the shake
            // target is applied only when the damage has physics data.
            OnPitBeAttack();

            Parent.Visual.StartRoleShake();
            if (damageData.sPhysData != null)
            {
                DoShake(damageData.sPhysData.m_oShakeTar);
            }
        }

        public override bool CheckCanActivePit(LSEntity entity)
        {
            //非玩家不作处理
            if (!entity.IsCharacter)
                return false;

            return true;
        }

        void ParseData()
        {
            // If the template is missing or not PitTplData, the three fields keep the values they
            // already had.
            PitTplData data = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as PitTplData;

            if (data != null)
            {
                activeKey = data.nActiveKey;
                activeValue = data.nActiveValue;
                if (activeKey == 2)
                {
                    // Quotes are stripped before splitting, so a list like "a","b" becomes a,b and
                    // idleAction is a.
                    string[] actions1 = data.strChangeStates.Replace("\"", "").Split(',');
                    if (actions1.Length >= 1)
                        idleAction = actions1[0];
                }
            }
        }

        public bool CheckActiveComplete(int key, int value)
        {
            // Example with activeKey 1 and activeValue 3: (1, 3) and (1, 5) pass, (1, 2) fails,
            // and (2, 9) fails on the key.
            if (activeKey == key && value >= activeValue)
            {
                return true;
            }

            return false;
        }

        public void OnPitBeAttack()
        {
            // A key-2 pit activates only from Idle; for other keys every hit re-enters PitActive
            // whatever the current sub-state.
            if (activeKey == 2)
            {
                if (StateMain.GetSubStateID() == (int)LSEntityStateType.Idle)
                {
                    StateMain.GotoSubState((int)LSEntityStateType.PitActive);
                }
            }
            else
            {
                StateMain.GotoSubState((int)LSEntityStateType.PitActive);
            }
        }

        public void OnPitBeEnterEntity(LSEntity target, int count)
        {
            // Enter passes true and exit passes false, each with the count supplied by the caller.
            StateMain.GotoSubState((int)LSEntityStateType.PitChange, true, count);
        }

        public void OnPitBeExitEntity(LSEntity target, int count)
        {
            StateMain.GotoSubState((int)LSEntityStateType.PitChange, false, count);
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return ;
            if (other is LSPitBehavior)
            {
                var tOther = other as LSPitBehavior;
                // Copied directly because Overwrite does not run ParseData, and these template
                // values would otherwise stay unset on the copy.
                activeKey = tOther.activeKey;
                activeValue = tOther.activeValue;
                idleAction = tOther.idleAction;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
