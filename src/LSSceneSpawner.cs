using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Spawns a scene part's placed entities batch by batch. Refresh spawns one batch and tells
    /// that the batch is born (OtherMonsterBorn, BATTLEWAVE_ENTER); when every entity of the batch
    /// that must be killed is dead, the wave has finished (BATTLEWAVE_FINISH), the part's next
    /// batch follows, and after the last one OnCurPartMonsCleared is raised once.
    /// </summary>
    public class LSSceneSpawner : LSBase
    {
        public delegate void Delegate_OnEntitySpawnered(LSEntity e);
        public delegate void Delegate_OnCurPartMonsCleared();

        /// <summary>
        /// Raised for every entity spawned, after it has been added to the world.
        /// </summary>
        public Delegate_OnEntitySpawnered OnEntitySpawnered;
        public Delegate_OnCurPartMonsCleared OnCurPartMonsCleared;

        private int sceneID;
        private LSScene scene;
        private int curPartID = -1;
        private int curBatchID = -1;
        private bool partCleared = true;
        /// <summary>
        /// Spawned entities of the current batch that must be killed.
        /// </summary>
        private List<LSEntity> lstNeedKill = new List<LSEntity>();

        public LSSceneSpawner(LSGame game, int sceneID, LSScene scene)
            : base(game)
        {
            this.sceneID = sceneID;
            this.scene = scene;
        }

        /// <summary>
        /// Spawns the batch of the part and starts watching it.
        /// </summary>
        public void Refresh(int partID, int batchID)
        {
            curPartID = partID;
            curBatchID = batchID;
            partCleared = false;
            lstNeedKill.Clear();

            PartInfo part = DataLayer.Instance.sceneConfigData.GetPartInfo(sceneID, partID);
            if (part == null)
                return;
            StageBatch batch;
            if (!part.dictStageBatch.TryGetValue(batchID, out batch) || batch == null)
                return;
            foreach (var kv in batch.dictEntityInfo)
            {
                LSEntity entity = Spawn(kv.Value);
                if (entity == null)
                    continue;
                if (kv.Value.bNeedKilled)
                    lstNeedKill.Add(entity);
            }
            // The part transition counts the batches born for a part's CurMonsterBatch pass condition;
            // the stage's scenario triggers hear a wave enter (ONSTAGEENTER).
            Broadcast(DgMsgID.OtherMonsterBorn, batchID);
            Broadcast<object, object, DgMsgID>(DgMsgID.BATTLEWAVE_ENTER, partID, batchID, DgMsgID.BATTLEWAVE_ENTER);
        }

        /// <summary>
        /// Creates the entity its template kind asks for and adds it to the world.
        /// </summary>
        private LSEntity Spawn(ObjInfo info)
        {
            EntityTplData tpl = DataLayer.Instance.entityTempData.GetEntityTempByID(info.nTemplateID);
            LSEntityWorld world = game.Main_EntityWorld;
            LSEntity entity;
            if (tpl is PitTplData)
                entity = LSEntityFactory.CreatePitItem(world, info, PredictCreateOption.Default);
            else if (tpl is BrokenTplData)
                entity = LSEntityFactory.CreateBrokenItem(world, info, PredictCreateOption.Default);
            else if (tpl is CommanderTplData)
                entity = LSEntityFactory.CreateCommander(world, info, PredictCreateOption.Default);
            else if (tpl is VehicleTplData)
                entity = LSEntityFactory.CreateVehicle(world, info, PredictCreateOption.Default);
            else
                entity = LSEntityFactory.CreateMonster(world, info, PredictCreateOption.Default);
            if (entity == null)
                return null;
            game.AddEntity(entity);
            entity.ProcessMsg(LSGameMessages.IGM_Borning, MsgDispatchDir.SELF_TO_LOWER);
            // One placed with an entrance (ObjInfo.listBornParam) plays it now.
            entity.ProcessMsg((int)DgMsgID.ActiveMonsterEnter);
            if (OnEntitySpawnered != null)
                OnEntitySpawnered(entity);
            return entity;
        }

        public void UpdateLockstep()
        {
            if (partCleared || curPartID < 0)
                return;
            for (int i = 0; i < lstNeedKill.Count; i++)
            {
                LSEntity entity = lstNeedKill[i];
                if (!entity.Destorying && entity.Attribute != null && entity.Attribute.IsAlive)
                    return;
            }

            // The stage's scenario triggers hear the wave finish (ONSTAGELEAVE).
            Broadcast<object, object, DgMsgID>(DgMsgID.BATTLEWAVE_FINISH, curPartID, curBatchID, DgMsgID.BATTLEWAVE_FINISH);
            int nextBatch = GetNextBatchID();
            if (nextBatch >= 0)
            {
                Refresh(curPartID, nextBatch);
                return;
            }
            partCleared = true;
            lstNeedKill.Clear();
            if (OnCurPartMonsCleared != null)
                OnCurPartMonsCleared();
        }

        /// <summary>
        /// The smallest batch id of the part after the current one, or -1.
        /// </summary>
        private int GetNextBatchID()
        {
            PartInfo part = DataLayer.Instance.sceneConfigData.GetPartInfo(sceneID, curPartID);
            if (part == null)
                return -1;
            int next = -1;
            foreach (int id in part.dictStageBatch.Keys)
            {
                if (id > curBatchID && (next < 0 || id < next))
                    next = id;
            }
            return next;
        }
    }
}
