/*
 * Tracks whether each pit in a configured pid list has been dug, and reports success only when all
 * of them are. InitData parses the list from eventParam, and every pit starts as not dug.
 * UpdateParam records [pid, isPit] reports. On completion, every tracked pit entity is hidden
 * through a command queued for the next frame.
 */
using System;
using System.Collections.Generic;
using GameData;
using Tableload;

namespace BattleLogic
{
    public class GameEvent_PitComplete : GameEvent
    {
        /// <summary>
        /// Maps each configured pit pid to its dug flag. It stays null when eventParam is null, and
        /// CheckCondition then returns true.
        /// </summary>
        private Dictionary<int, bool> pitStates;

        public GameEvent_PitComplete(StrucCTblGameEvent data) : base(data)
        {
        }

        public override void InitData()
        {
            base.InitData();
            if (eventParam != null)
            {
                // For example, "\"4,9\"" becomes {4: false, 9: false}. A duplicate pid collapses
                // into one entry, and a non-integer entry makes int.Parse throw.
                String[] pidArr = eventParam.Replace("\"", "").Split(',');
                if (pidArr != null && pidArr.Length > 0)
                {
                    pitStates = new Dictionary<int, bool>(pidArr.Length);
                    for (int i = 0; i < pidArr.Length; i++)
                    {
                        int pitPid = int.Parse(pidArr[i]);
                        pitStates[pitPid] = false; // 初始化为未通过状态
                    }
                }
            }
        }

        public override void UpdateParam(object data)
        {
            // Data that is not an object[] makes the cast throw. A null is caught by the check
            // below.
            object[] param = (object[])data;
            if (param != null && param.Length == 2 && pitStates != null)
            {
                int pid = (int)param[0];
                bool isPit = (bool)param[1];
                
                // Pids that were not configured are ignored.
                if (pitStates.ContainsKey(pid))
                {
                    pitStates[pid] = isPit;
                }
            }
        }

        public override bool CheckCondition()
        {
            // 检查条件：所有被分配的坑都被挖了
            if (pitStates != null)
            {
                foreach (var state in pitStates)
                {
                    if (!state.Value) // 如果有任何一个坑没有被挖，条件未达成
                        return false;
                }
            }
            return true;
        }

        public override void EventComplete(LSGame game)
        {
            base.EventComplete(game);
            // 隐藏所有已挖的坑
            if (pitStates != null)
            {
                foreach (var pitState in pitStates)
                {
                    // Every tracked pit gets a hide command, dug or not. Each command runs one
                    // frame after the current one.
                    LogicCommand cmd = new LogicCommand();
                    cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                    // The pid is copied into a local, so each delegate carries its own value.
                    int entityPid = pitState.Key;
                    cmd.onCallback = delegate(LSEntityWorld entityWorld, object[] args) 
                    {
                        LSEntity entity = entityWorld.EntityManager.GetEntityByPid(entityPid);
                        if (entity != null)
                        {
                            // 通知Pit类型的entity隐藏自己
                            entity.ProcessMsg(WorldMsgID.PER_T7_EVENT_ENTITY_HIDDEN, MsgDispatchDir.DIR_SELF_MASTER, null, 0);
                        }
                    };
                    game.ProcessGameMsg<LogicCommand>(null, GMsgID.GMSG_T3_COMMAND_ENQUEUE, cmd);
                }
            }
        }
    }
}
