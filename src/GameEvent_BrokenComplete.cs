/*
 * Tracks whether each breakable point in a configured list has been broken, and reports success
 * only once every one of them is broken. InitData parses the pid list from eventParam, and each
 * starts as unbroken. UpdateParam then records state changes reported as [pid, isBroken] pairs.
 * CheckCondition scans the whole table. On failure, every tracked entity is restored through
 * commands queued for the next frame.
 */
using System;
using System.Collections.Generic;
using GameData;
using Tableload;

namespace BattleLogic
{
    internal class GameEvent_BrokenComplete : GameEvent
    {
        /// <summary>
        /// Maps each configured pid to its broken flag. It stays null when eventParam is null, and
        /// CheckCondition then returns true.
        /// </summary>
        private Dictionary<int, bool> brokenStates;

        public GameEvent_BrokenComplete(StrucCTblGameEvent data) : base(data)
        {
        }

        public override void InitData()
        {
            base.InitData();
            if (eventParam != null)
            {
                // Quotes are stripped before splitting. For example, "\"3,7\"" becomes "3,7",
                // which gives {3: false, 7: false}. A repeated pid overwrites its own entry, so it
                // is tracked only once. An entry that is not an integer makes int.Parse throw.
                String[] pidArr = eventParam.Replace("\"", "").Split(',');
                if (pidArr != null && pidArr.Length > 0)
                {
                    brokenStates = new Dictionary<int, bool>(pidArr.Length);
                    for (int i = 0; i < pidArr.Length; i++)
                    {
                        int brokenPlacePid = int.Parse(pidArr[i]);
                        brokenStates[brokenPlacePid] = false; // 初始化为未破坏状态
                    }
                }
            }
        }

        public override void UpdateParam(object data)
        {
            // The cast throws if data is not an object[]. A null passes the cast and is rejected
            // by the check below.
            object[] param = (object[])data;
            if (param != null && param.Length == 2 && brokenStates != null)
            {
                // Unboxing needs a boxed int and a boxed bool exactly, in that order.
                int pid = (int)param[0];
                bool isBroken = (bool)param[1];
                
                // A pid that was not configured is ignored, so outside messages cannot add new
                // entries.
                if (brokenStates.ContainsKey(pid))
                {
                    brokenStates[pid] = isBroken;
                }
            }
        }

        public override bool CheckCondition()
        {
            // 检查条件：所有被分配的破坏点都被破坏了
            if (brokenStates != null)
            {
                foreach (var state in brokenStates)
                {
                    if (!state.Value) // 如果有任何一个破坏点没有被破坏，条件未达成
                        return false;
                }
            }
            return true;
        }

        public override void EventFailure(LSGame game)
        {
            base.EventFailure(game);
            // 复原所有已破坏的破坏点
            if (brokenStates != null)
            {
                foreach (var brokenState in brokenStates)
                {
                    // One command is queued per tracked pid, whether or not that point was
                    // actually broken. Scheduling it at CurFrameIndex + 1 runs the restore on the
                    // next logic frame.
                    LogicCommand cmd = new LogicCommand();
                    cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                    // The key is copied into a local, and the delegate captures that local when it
                    // runs later.
                    int entityPid = brokenState.Key;
                    cmd.onCallback = delegate(LSEntityWorld entityWorld, object[] args) 
                    {
                        LSEntity entity = entityWorld.EntityManager.GetEntityByPid(entityPid);
                        // An entity that is gone by the time the command runs is skipped.
                        if (entity != null)
                        {
                            // 通知entity恢复破坏点开启状态
                            entity.ProcessMsg(WorldMsgID.PER_T7_EVENT_ENTITY_RESTORED, MsgDispatchDir.DIR_SELF_MASTER, null, 0);
                            // 发送GameMsg通知其他系统
                            game.ProcessGameMsg<int>(entityWorld, GMsgID.GMSG_T3_EVENT_ENTITY_RESTORED, entityPid);
                        }
                    };
                    game.ProcessGameMsg<LogicCommand>(null, GMsgID.GMSG_T3_COMMAND_ENQUEUE, cmd);
                }
            }
        }
    }
}
