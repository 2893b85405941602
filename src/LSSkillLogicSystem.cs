/*
 * Maps entity sub-state IDs to skill logic objects and routes skill events to the logic for the
 * entity's current sub-state. Those events are begin, end, direction input, key presses and the
 * per-tick update. Each routed call looks up Parent.Behavior.StateMain.CurSubState.StateID and
 * stores the result in curSkillLogicBase. That field therefore holds the last lookup, and
 * TryGetValue sets it to null when the sub-state has no entry. The message dispatch overrides hand
 * that cached logic any message the base dispatch did not consume. Because curSkillLogicBase is
 * left out of snapshots, Overwrite_Custom recomputes it after a restore.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    [Snapshot]
    public class LSSkillLogicSystem : EntitySystemBase
    {
        /// <summary>
        /// Keyed by (int)LSEntityStateType. Types that share a logic class, such as
        /// Skill_Horizontal_running and Skill_Horizontal_surge, still get separate instances.
        /// </summary>
        private Dictionary<int, LSSkillLogicBase> SubStateDict;

        /// <summary>
        /// Not snapshotted; derived from SubStateDict and the current sub-state instead.
        /// </summary>
        [IgnoreSnapshot]
        public LSSkillLogicBase curSkillLogicBase = null;

        /// <summary>
        /// Errors only when this dictionary is null and the other's is not. Otherwise the
        /// dictionary-level VerifyOverwrite compares the entries.
        /// </summary>
        public override void VerifyOverwrite(string path, EntitySystemBase other)
        {
            if (other is LSSkillLogicSystem)
            {
                var   o = other as LSSkillLogicSystem;
                if (SubStateDict == null)
                {
                    if (o.SubStateDict != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-SubStateDict", "null", "not null");
                }
                else
                {
                    SubStateDict.VerifyOverwrite($"{path}-SubStateDict", o.SubStateDict);
                }
            }
            base.VerifyOverwrite(path, other);
        }
        public LSSkillLogicSystem()
        {
        }
        /// <summary>
        /// Builds the dictionary before CreateSkillLogic, which adds to it.
        /// </summary>
        public LSSkillLogicSystem(LSGame game,LSEntity entity):base(game,entity)
        {
            SubStateDict = new Dictionary<int, LSSkillLogicBase>();
            CreateSkillLogic();
        }

        /// <summary>
        /// Registers nine state types. Running it again on the same dictionary would throw at the
        /// first Add, because Dictionary.Add rejects an existing key.
        /// </summary>
        public void CreateSkillLogic()
        {
            CreateState(game, LSEntityStateType.MoveSkill_Run, Parent);
            CreateState(game, LSEntityStateType.Skill_Horizontal_running, Parent);
            CreateState(game, LSEntityStateType.Skill_Horizontal_surge, Parent);
            CreateState(game, LSEntityStateType.Skill_run_mutation, Parent);
            CreateState(game, LSEntityStateType.Skill_run_storage, Parent);
            CreateState(game, LSEntityStateType.Skill_unite_main, Parent);
            CreateState(game, LSEntityStateType.Skill_unite_sub, Parent);
            CreateState(game, LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick, Parent);
            CreateState(game, LSEntityStateType.ChargingSkill, Parent);
        }

        /// <summary>
        /// Picks the logic class from the state type. A type with no case leaves logic null, and
        /// that null is what gets stored and returned.
        /// </summary>
        public LSSkillLogicBase CreateState(LSGame game, LSEntityStateType type, LSEntity parent)
        {
            LSSkillLogicBase logic = null;
            switch (type)
            {
                case LSEntityStateType.MoveSkill_Run:
                {
                    logic = new LSSkillLogicNormal(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_Horizontal_running:
                case LSEntityStateType.Skill_Horizontal_surge:
                {
                    logic = new LSSkillLogicCommonAttack(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_run_mutation:
                {
                    logic = new LSSkillLogicJumpAttack(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_run_storage:
                case LSEntityStateType.ChargingSkill:
                {
                    logic = new LSSkillLogicStorage(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_unite_main:
                {
                    logic = new LSSkillLogicUniteSkill(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_unite_sub:
                {
                    logic = new LSSkillLogicUniteSubSkill(game, parent);
                    break;
                }
                case LSEntityStateType.Skill_Run_SkillSummonedEntity_Tick:
                {
                    logic = new LSSkillLogicSkillSummonedEntity(game, parent);
                    break;
                }
            }

            SubStateDict.Add((int)type, logic);

            return logic;
        }

        /// <summary>
        /// If the current sub-state has no logic, curSkillLogicBase becomes null and nothing is
        /// called.
        /// </summary>
        public void OnSkillBegin(object[] parameter)
        {
            if (SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID, out curSkillLogicBase))
            {
                curSkillLogicBase.OnSkillBegin(parameter);
            }
        }

        /// <summary>
        /// Debug logging runs only when ENABLE_DEBUGLOG is on and the game has a DebugLogger; the
        /// lookup and OnSkillEnd call happen either way.
        /// </summary>
        public void OnSkillEnd()
        {
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"LSSkillLogicSystem OnSkillEnd", Parent.EntityWorld,GameLogModule.lockstep);
            }
            if (SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID, out curSkillLogicBase))
            {
                curSkillLogicBase.OnSkillEnd();
            }
        }

        /// <summary>
        /// Direction input reaches only the logic of the current sub-state, through the same lookup
        /// as the other routed calls.
        /// </summary>
        public void DirectInput(LSVector dir)
        {
            if (SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID, out curSkillLogicBase))
            {
                curSkillLogicBase.DirectInput(dir);
            }
        }

        public void OnKeyDown(InputKeyDefine input)
        {
            if (SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID, out curSkillLogicBase))
            {
                curSkillLogicBase.OnKeyDown(input);
            }
        }

        /// <summary>
        /// The per-tick lookup also refreshes curSkillLogicBase, which the DispatchMsg_Down
        /// overrides use afterwards.
        /// </summary>
        public override void Update( )
        {
            if (SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID, out curSkillLogicBase))
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug($"LSSkillLogicSystem Update curSkillLogicBase:{curSkillLogicBase.GetType().Name} ({Parent.BuddyID})", Parent.EntityWorld,GameLogModule.lockstep);
                }
                curSkillLogicBase.Update();
            }
        }
        
        /// <summary>
        /// The base dispatch runs first. The cached curSkillLogicBase gets the message only if the
        /// base did not consume it, the logic exists, and it is not the pipe named in except. It
        /// reuses the last lookup rather than querying the sub-state again.
        /// </summary>
        protected override bool DispatchMsg_Down(int msgId, MsgDispatchDir direction = MsgDispatchDir.DOWN, IMsgPipe except = null, int depth = 0)
        {
            bool isConsumed = false;
            isConsumed = base.DispatchMsg_Down(msgId, direction, except, depth);

            if(!isConsumed && curSkillLogicBase != null && curSkillLogicBase != except)
            {
                isConsumed = curSkillLogicBase.ProcessMsg(msgId, direction, except, depth);
            }
            return isConsumed;
        }

        /// <summary>
        /// Same fallback as the argument-free overload, passing one typed argument through to
        /// ProcessMsg.
        /// </summary>
        protected override bool DispatchMsg_Down<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.DOWN, IMsgPipe except = null, int depth = 0)
        {
            bool isConsumed = false;
            isConsumed = base.DispatchMsg_Down<T>(msgId, arg, direction, except, depth);

            if(!isConsumed && curSkillLogicBase != null && curSkillLogicBase != except)
            {
                isConsumed = curSkillLogicBase.ProcessMsg<T>(msgId, arg, direction, except, depth);
            }
            return isConsumed;
        }

        /// <summary>
        /// Same fallback with two typed arguments.
        /// </summary>
        protected override bool DispatchMsg_Down<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.DOWN, IMsgPipe except = null, int depth = 0)
        {
            bool isConsumed = false;
            isConsumed = base.DispatchMsg_Down<T, U>(msgId, arg1, arg2, direction, except, depth);

            if(!isConsumed && curSkillLogicBase != null && curSkillLogicBase != except)
            {
                isConsumed = curSkillLogicBase.ProcessMsg<T, U>(msgId, arg1, arg2, direction, except, depth);
            }
            return isConsumed;
        }

        /// <summary>
        /// Same fallback with three typed arguments.
        /// </summary>
        protected override bool DispatchMsg_Down<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.DOWN, IMsgPipe except = null, int depth = 0)
        {
            bool isConsumed = false;
            isConsumed = base.DispatchMsg_Down<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);

            if(!isConsumed && curSkillLogicBase != null && curSkillLogicBase != except)
            {
                isConsumed = curSkillLogicBase.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);
            }
            return isConsumed;
        }

        /// <summary>
        /// Same fallback with four typed arguments.
        /// </summary>
        protected override bool DispatchMsg_Down<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.DOWN, IMsgPipe except = null, int depth = 0)
        {
            bool isConsumed = false;
            isConsumed =base.DispatchMsg_Down<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);
            if(!isConsumed && curSkillLogicBase != null && curSkillLogicBase != except)
            {
                isConsumed = curSkillLogicBase.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);
            }
            return isConsumed;
        }
        /// <summary>
        /// Re-derives curSkillLogicBase from the restored sub-state, because the snapshot skips it.
        /// This needs SubStateDict to be non-null at this point.
        /// </summary>
        public override void Overwrite_Custom(EntitySystemBase other)
        {
            base.Overwrite_Custom(other);
            var o = other as LSSkillLogicSystem;
            SubStateDict.TryGetValue(Parent.Behavior.StateMain.CurSubState.StateID,out curSkillLogicBase);
        }
        /// <summary>
        /// Copies the dictionary before calling Overwrite_Custom, so the logic lookup there sees
        /// the restored entries.
        /// </summary>
        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSSkillLogicSystem)
            {
                var o = other as LSSkillLogicSystem;
                if (o.SubStateDict == null)
                {
                    SubStateDict = null;
                }
                else
                {
                    if (SubStateDict == null) SubStateDict = new Dictionary<int, LSSkillLogicBase>();
                    SubStateDict.Overwrite(o.SubStateDict);
                }
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
