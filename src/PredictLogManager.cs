/*
 * Collects text logs per BuddyID in two stores: one for entities of the game's predict entity
 * world and one for all other entities. When game and its DebugLogger are both set, each line is
 * also sent to DebugLogger. A third store keeps conflict text per BuddyID and frame index. One
 * lazily created instance is shared through GetInstance. The two flags are read once from
 * PlayerPrefs at construction, and callers read and clear the stores through the getters and the
 * two clear methods.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    public class PredictLogManager
    {
        private static PredictLogManager instance;
        /// <summary>
        /// Used only to reach DebugLogger; AddData takes its own game argument to choose the store.
        /// </summary>
        public        LSGame             game;

        public static PredictLogManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PredictLogManager();
            }

            return instance;
        }

        /// <summary>
        /// The constructor sets these from PlayerPrefs; the Add methods here do not read them.
        /// </summary>
        public                           bool                                  PredictPosLog     = false;
        public                           bool                                  PredictCommandLog = false;
        public                           Dictionary<long, List<string>>        PredictLog        = new Dictionary<long, List<string>>();
        public                           Dictionary<long, List<string>>        MainLog           = new Dictionary<long, List<string>>();
        /// <summary>
        /// buddyId -&gt; frameIndex -&gt; text. Unlike the other two stores, it survives ClearData
        /// and InitData and is emptied only by ExitClearData.
        /// </summary>
        public Dictionary<long, Dictionary<int, string>> confictLog = new Dictionary<long, Dictionary<int, string>>();

        public PredictLogManager()
        {
            // GetInt returns 0 for a key that was never saved, so both flags stay off unless
            // PredictLogEnable holds a nonzero value.
            if (PlayerPrefs.GetInt("PredictLogEnable") == 0)
            {
                PredictPosLog     = false;
                PredictCommandLog = false;
            }
            else
            {
                PredictPosLog     = true;
                PredictCommandLog = true;
            }
        }

        //在断线重连的时候需要清除预测数据
        public void InitData()
        {
            MainLog.Clear();
            PredictLog.Clear();
        }

        public void AddData(LSGame game, LSEntity entity, string log)
        {
            if (entity == null) return;
            // The template name is used when a record with a non-empty strName exists; otherwise
            // the numeric TemplateID is used, so TemplateID 1001 at frame 12 logs as "1001
            // Frame:12 ...".
            var   tempData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(entity.TemplateID);
            string tempName;
            if (tempData != null && !string.IsNullOrEmpty(tempData.strName))
            {
                //单机模式 并且是 应用重启阶段 表格资源引用可能为空
                tempName = tempData.strName?.GetLanguageStr();
            }
            else
            {
                tempName = entity.TemplateID.ToString();
            }

            string finalLog = $"{tempName} Frame:{entity.EntityWorld.GetFrameIndex()} {log}";
            // The store is chosen by reference identity with the passed game's predict world, so
            // an entity of any other world lands in MainLog.
            if (entity.EntityWorld == game.Predict_EntityWorld)
            {
                AddPredictData(entity.BuddyID, finalLog);
            }
            else
            {
                AddMainData(entity.BuddyID, finalLog);
            }
        }

        public void AddData(LSEntityWorld entityWorld, string log)
        {
            if (entityWorld == null) return;
            // World-level entries use key 0 and the literal prefix LSEntityWorld, and the world's
            // own game decides the store.
            string finalLog = $"{"LSEntityWorld"} Frame:{entityWorld.GetFrameIndex()} {log}";
            if (entityWorld == entityWorld.game.Predict_EntityWorld)
            {
                AddPredictData(0, finalLog);
            }
            else
            {
                AddMainData(0, finalLog);
            }
        }

        public void AddPredictData(long buddyId, string log)
        {
            // The first entry for a buddy creates its list and later ones append, so each list
            // keeps call order.
            if (PredictLog.ContainsKey(buddyId))
            {
                PredictLog[buddyId].Add(log);
            }
            else
            {
                PredictLog[buddyId] = new List<string>();
                PredictLog[buddyId].Add(log);
            }

            if (game != null && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"buddyId:{buddyId} " + log, null, GameLogModule.predict_state);
            }
        }

        public void AddMainData(long buddyId, string log)
        {
            if (MainLog.ContainsKey(buddyId))
            {
                MainLog[buddyId].Add(log);
            }
            else
            {
                MainLog[buddyId] = new List<string>();
                MainLog[buddyId].Add(log);
            }

            if (game != null && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"buddyId:{buddyId} " + log, null, GameLogModule.main_state);
            }
        }

        public Dictionary<long, Dictionary<int, string>> GetConflictLog()
        {
            return confictLog;
        }

        /// <summary>
        /// The getters return the live dictionaries, not copies, so callers see later additions and
        /// their own changes affect the manager.
        /// </summary>
        public Dictionary<long, List<string>> GetPredictLog()
        {
            return PredictLog;
        }

        public Dictionary<long, List<string>> GetMainLog()
        {
            return MainLog;
        }

        /// <summary>
        /// Leaves confictLog intact, as InitData does.
        /// </summary>
        public void ClearData()
        {
            PredictLog.Clear();
            MainLog.Clear();
        }

        public void ExitClearData()
        {
            PredictLog.Clear();
            MainLog.Clear();
            confictLog.Clear();
        }

        public void AddConfictLog(long buddyId, int frameIndex, string log)
        {
            if (confictLog.ContainsKey(buddyId))
            {
                // Dictionary.Add throws if this buddy already has an entry for frameIndex, so
                // RemoveConfictLog has to run first.
                confictLog[buddyId].Add(frameIndex, log);
            }
            else
            {
                confictLog[buddyId] = new Dictionary<int, string>();
                confictLog[buddyId].Add(frameIndex, log);
            }
        }

        /// <summary>
        /// A missing buddy or frame is ignored, and an emptied inner dictionary stays under its
        /// buddy key.
        /// </summary>
        public void RemoveConfictLog(long buddyId, int frameIndex)
        {
            if (confictLog.ContainsKey(buddyId))
            {
                confictLog[buddyId].Remove(frameIndex);
            }
        }

    }
}
