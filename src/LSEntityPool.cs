/*
 * Pools LSEntity objects by LSEntityKind so that entities removed from the world can be reused.
 * CreateEntityToPool prewarms a kind through LSEntityFactory, RecycleEntity resets an entity and
 * files it under its own Kind, and GetEntity takes the oldest pooled entity or builds a bare
 * LSEntity when that kind's list is empty. Clear and Destroy both call Destroy and RemoveAllComp
 * on every pooled entity before emptying the pool, and only Destroy also drops the dictionary.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSEntityPool : LSBase_Entity
    {
        /// <summary>
        /// Holds one list per kind, created on the first prewarm or recycle of that kind.
        /// </summary>
        Dictionary<LSEntityKind, List<LSEntity>> entityPool = new Dictionary<LSEntityKind, List<LSEntity>>();

        public LSEntityPool(LSEntityWorld entityWorld)
            : base(entityWorld)
        {

        }

        /// <summary>
        /// With the default count of 0 this only makes sure the kind has a list. Kinds without a
        /// branch below leave entity null, so nothing is added for them.
        /// </summary>
        public void CreateEntityToPool(LSEntityKind kind, int count = 0)
        {
            List<LSEntity> entitylist = null;
            if (entityPool.TryGetValue(kind, out entitylist))
            { 
                
            }
            else
            {
                entitylist = new List<LSEntity>();
                entityPool.Add(kind, entitylist);
            }

            for (int i = 0; i < count; ++i )
            {
                LSEntity entity = null;
                if (kind == LSEntityKind.Player)
                {
                    entity = LSEntityFactory.CreatePlayerEntity(EntityWorld);
                }
                else if (kind == LSEntityKind.Monster)
                {
                    entity = LSEntityFactory.CreateMonster(EntityWorld);
                }
                else if (kind == LSEntityKind.BrokenItem)
                {
                    entity = LSEntityFactory.CreateBrokenItem(EntityWorld);
                }
                else if (kind == LSEntityKind.PitItem)
                {
                    // PitItem and ForkliftItem share CreatePitItem and differ only in the name
                    // string passed; the warp and missile branches also pass
                    // PredictCreateOption.NoCreate.
                    entity = LSEntityFactory.CreatePitItem(EntityWorld, null, PredictCreateOption.NoCreate, "PitEntity");
                }
                else if (kind == LSEntityKind.ForkliftItem)
                {
                    entity = LSEntityFactory.CreatePitItem(EntityWorld, null, PredictCreateOption.NoCreate, "RuderEntity");
                }
                else if (kind == LSEntityKind.Commander)
                {
                    entity = LSEntityFactory.CreateCommander(EntityWorld);
                }
                else if (kind == LSEntityKind.Summon)
                {
                    entity = LSEntityFactory.CreateSummon(EntityWorld);
                }
                else if (kind == LSEntityKind.Warp)
                {
                    entity = LSEntityFactory.CreateJumpPoint(EntityWorld, null, 0, PredictCreateOption.NoCreate);
                }
                else if (kind == LSEntityKind.Aura)
                {
                    entity = LSEntityFactory.CreateAura(EntityWorld);
                }
                else if (kind == LSEntityKind.Npc)
                { 
                    entity = LSEntityFactory.CreateNpc(EntityWorld);
                }
                else if (kind == LSEntityKind.Missile)
                { 
                    entity = LSEntityFactory.CreateMissile(EntityWorld, null, null, null, null, PredictCreateOption.NoCreate, "Missile");
                }
                else if (kind == LSEntityKind.MissileLaunch)
                {
                    entity = LSEntityFactory.CreateMissile(EntityWorld, null, null, null, null, PredictCreateOption.NoCreate, "MissileLaunch");
                }
                else if (kind == LSEntityKind.DropItem)
                {
                    entity = LSEntityFactory.CreateDropItemEntity(EntityWorld);
                }
                else if (kind == LSEntityKind.Vehicle)
                {
                    entity = LSEntityFactory.CreateVehicle(EntityWorld);
                }

                if (entity != null)
                    entitylist.Add(entity);
            }
        }

        public void RecycleEntity(LSEntity entity)
        {
            // The reset comes before filing, so a pooled entity is already cleared; its Kind is
            // read after the reset and decides which list it joins.
            entity.ResetOnRecycleByPool();
            LSEntityKind kind = (LSEntityKind)entity.Kind;
            List<LSEntity> entitylist;
            if (entityPool.TryGetValue(kind, out entitylist))
            {
                entitylist.Add(entity);
            }
            else
            {
                entitylist = new List<LSEntity>();
                entitylist.Add(entity);
                entityPool.Add(kind, entitylist);
            }            
        }

        /// <summary>
        /// Takes from index 0, giving first-in first-out reuse. The fallback is a plain LSEntity
        /// without the kind-specific setup done by LSEntityFactory, so callers must configure it
        /// themselves.
        /// </summary>
        public LSEntity GetEntity(LSEntityKind kind)
        {
            LSEntity entity = null;
            List<LSEntity> entitylist;
            if (entityPool.TryGetValue(kind, out entitylist))
            {
                if (entitylist.Count > 0)
                {
                    entity = entitylist[0];
                    entitylist.RemoveAt(0);
                }
            }
            if(entity == null)
                entity = new LSEntity(EntityWorld);
            return entity;
        }

        public void Destroy()
        {
            RemoveAllComp();
            entityPool.Clear();
            // Nulls the dictionary, so every other method throws after Destroy; Clear empties the
            // pool and keeps it usable.
            entityPool = null;
        }

        public void Clear()
        {
            RemoveAllComp();
            entityPool.Clear();
        }

        /// <summary>
        /// Does not empty the lists itself; both callers clear the dictionary right afterwards, so
        /// destroyed entities are not handed out again.
        /// </summary>
        private void RemoveAllComp()
        {
            foreach (List<LSEntity> entitylist in entityPool.Values)
            {
                foreach (LSEntity entity in entitylist)
                {
                    entity.Destroy();
                    entity.RemoveAllComp();
                }
            }
        }
    }

}
