/*
 * Runs a non-combat entity through a main state (built from LSMonsterEntityState) and an entrance
 * state seeded from spawn data. Init builds the main state, sets it to Idle and plugs it into the
 * message pipe before InitData adds the entrance state; reuse from the pool repeats InitData and
 * sets Idle again. The parent is listed in the world collection by kind while attached, and DoDead
 * picks the death sub-state from the cause.
 */
using DeepCopy;
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    /// <summary>
    /// 此种是非战斗NPC
    /// </summary>
    public class LSNpcBehavior : LSBehavior
    {
        public LSNpcBehavior()
            : base()
        {
        }

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            LSEntityMainState state = new LSMonsterEntityState(game, 0, null, this);
            AddEntityState(LSStateType.Main, state);
            state.Init();
            StateMain.GotoSubState((int)GameData.LSEntityStateType.Idle);
            PlugInMsgPipe(state);

            // With a null obj, InitData returns at once, so no entrance state is added and the
            // entity starts with only the main state.
            this.InitData(obj);
        }
        void InitData(object obj)
        {
            if (obj == null)
            {
                return;
            }

            // 创建进场状态
            LSMonsterEntranceMainState state = new LSMonsterEntranceMainState(game, 0, null, this);
            // The entrance state is added and plugged in even when obj is not an ObjInfo or has no
            // born params; in that case its Init is never called here.
            AddEntityState(LSStateType.Entrance, state);

            // The 'as' cast gives null for any other object type, which skips the born-param copy.
            ObjInfo info = obj as ObjInfo;
            if (info != null && info.listBornParam != null)
            {
                List<GameData.EntranceParam> entrancePraamList = new List<GameData.EntranceParam>();
                for (int i = 0; i < info.listBornParam.Count; ++i)
                {
                    // Each born param is wrapped in a new EntranceParam in a fresh list that the
                    // entrance state receives.
                    entrancePraamList.Add(new GameData.EntranceParam(info.listBornParam[i]));
                }
                state.Init(entrancePraamList);
            }

            PlugInMsgPipe(state);
        }
        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);

            this.InitData(param);

            // Set after InitData, so a pooled NPC restarts from Idle whatever sub-state it was
            // recycled in.
            StateMain.GotoSubState((int)GameData.LSEntityStateType.Idle);
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            // Only Monster and Npc kinds are listed; any other kind is left out of the collection,
            // and DetachFromWorld follows the same two branches.
            if (Parent.Kind == (int)EntityType.Monster)
                Parent.EntityWorld.EntityCollection.AddMonster((LSEntity)Parent);
            else if (Parent.Kind == (int)EntityType.Npc)
                Parent.EntityWorld.EntityCollection.AddNpc((LSEntity)Parent);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (Parent.Kind == (int)EntityType.Monster)
                Parent.EntityWorld.EntityCollection.RemoveMonster((LSEntity)Parent);
            else if (Parent.Kind == (int)EntityType.Npc)
                Parent.EntityWorld.EntityCollection.RemoveNpc((LSEntity)Parent);
        }

        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            base.DoDead(type, entity);

            // TRANSFER destroys the parent with no death sub-state, DAMAGES goes to DeadByDamage,
            // and any other cause goes to Dead with the cause passed along.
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
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return ;
            // This class has no fields of its own, so only the base and custom overwrite do any
            // copying.
            if (other is LSNpcBehavior)
            {
                var tOther = other as LSNpcBehavior;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
