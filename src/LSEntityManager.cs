using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The world's container of live entities, in update order. Adding an entity attaches it to the
    /// world; removing detaches it at once but takes it out of the list only in DoRemoveEntity, so a
    /// loop over the list can remove entities. It also keeps the time scale set on the world.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityManager : LSBase_Entity
    {
        protected List<LSEntity> entityList = new List<LSEntity>();
        /// <summary>
        /// Entities removed since the last DoRemoveEntity.
        /// </summary>
        protected List<LSEntity> m_listRemove = new List<LSEntity>();
        /// <summary>
        /// Scratch list for sorting by render depth.
        /// </summary>
        [IgnoreSnapshot]
        protected List<LSEntity> m_listTempZSort = new List<LSEntity>();

        /// <summary>
        /// Current time scale (50 is normal speed), or 0 when none is set.
        /// </summary>
        protected int m_nTimeScale = 0;
        /// <summary>
        /// Player whose heroes the time scale is limited to, or 0 for the whole world.
        /// </summary>
        protected long m_lTimeScalePlayer = 0;

        public LSEntityManager()
            : base()
        {
        }

        public LSEntityManager(LSEntityWorld entityWorld)
            : base(entityWorld)
        {
        }

        public List<LSEntity> GetEntityList()
        {
            return entityList;
        }

        /// <summary>
        /// Appends the entity and attaches it to the world; an entity already in the list is left
        /// where it is.
        /// </summary>
        public void AddEntity(LSEntity entity)
        {
            if (entity == null || entityList.Contains(entity))
                return;
            entityList.Add(entity);
            m_listRemove.Remove(entity);
            entity.AttachToWorld();
        }

        /// <summary>
        /// Adds the entity just before another one, so it updates where that one did. Appends when
        /// the other entity is not in the list.
        /// </summary>
        public void InsertEntity(LSEntity entity, LSEntity before)
        {
            if (entity == null || entityList.Contains(entity))
                return;
            int index = entityList.IndexOf(before);
            if (index < 0)
                entityList.Add(entity);
            else
                entityList.Insert(index, entity);
            m_listRemove.Remove(entity);
            entity.AttachToWorld();
        }

        /// <summary>
        /// Detaches the entity from the world now; it leaves the list at the next DoRemoveEntity.
        /// </summary>
        public void RemoveEntity(LSEntity entity)
        {
            if (entity == null || m_listRemove.Contains(entity) || !entityList.Contains(entity))
                return;
            m_listRemove.Add(entity);
            entity.DetachFromWorld();
        }

        /// <summary>
        /// Takes the removed entities out of the list.
        /// </summary>
        public void DoRemoveEntity()
        {
            for (int i = 0; i < m_listRemove.Count; i++)
            {
                entityList.Remove(m_listRemove[i]);
            }
            m_listRemove.Clear();
        }

        /// <summary>
        /// First entity of the template, or null.
        /// </summary>
        public LSEntity GetEntity(int templateId)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                if (entityList[i].TemplateID == templateId)
                    return entityList[i];
            }
            return null;
        }

        public LSEntity GetEntity(long buddyID, LSEntityKind kind)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (entity.BuddyID == buddyID && entity.Kind == (int)kind)
                    return entity;
            }
            return null;
        }

        public LSEntity GetEntityByPid(int pid)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                if (entityList[i].PID == pid)
                    return entityList[i];
            }
            return null;
        }

        public LSEntity GetEntityByBuddyid(long buddyID)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                if (entityList[i].BuddyID == buddyID)
                    return entityList[i];
            }
            return null;
        }

        /// <summary>
        /// Updates every entity, then recycles the destroyed ones.
        /// </summary>
        public virtual void UpdateLockstep()
        {
            for (int i = 0; i < entityList.Count; ++i)
            {
                LSEntity entity = entityList[i];
                entity.Update();
                if (entity.Destorying)
                {
                    RemoveEntity(entity);
                    EntityWorld.EntityPoolManager.RecycleEntity(entity);
                }
            }
            DoRemoveEntity();
        }

        /// <summary>
        /// Slows or speeds every entity's actings: speed 50 is normal, 75 is 1.5 times.
        /// </summary>
        public void StartTimeScale(int speed)
        {
            StartTimeScale(speed, 0);
        }

        /// <summary>
        /// As StartTimeScale(speed), limited to the heroes of one player when playerId is not 0.
        /// Replaces any time scale set before.
        /// </summary>
        public void StartTimeScale(int speed, long playerId)
        {
            ClearTimeScale();
            m_nTimeScale = speed;
            m_lTimeScalePlayer = playerId;
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (IsTimeScaled(entity))
                    entity.Behavior.SlowDown(int.MaxValue, speed);
            }
        }

        /// <summary>
        /// Back to normal speed.
        /// </summary>
        public void ClearTimeScale()
        {
            if (m_nTimeScale == 0)
                return;
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (IsTimeScaled(entity))
                    entity.Behavior.StopSlowDown();
            }
            m_nTimeScale = 0;
            m_lTimeScalePlayer = 0;
        }

        private bool IsTimeScaled(LSEntity entity)
        {
            if (entity.Behavior == null)
                return false;
            return m_lTimeScalePlayer == 0 || entity.PlayerGUID == m_lTimeScalePlayer;
        }

        public void ShowOrHideAllHud(bool show)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                var hud = entityList[i].HudComp;
                if (hud != null)
                    hud.SetHudActive(show);
            }
        }

        /// <summary>
        /// Removes and recycles every entity not in the list (a scene switch keeps the heroes).
        /// </summary>
        public void ClearAllEntityExcept(List<LSEntity> except)
        {
            for (int i = 0; i < entityList.Count; i++)
            {
                LSEntity entity = entityList[i];
                if (except != null && except.Contains(entity))
                    continue;
                RemoveEntity(entity);
                if (EntityWorld != null && EntityWorld.EntityPoolManager != null)
                    EntityWorld.EntityPoolManager.RecycleEntity(entity);
            }
            DoRemoveEntity();
        }

        public void ClearAllEntity()
        {
            ClearAllEntityExcept(null);
        }

        /// <summary>
        /// Gives the manager its own copy of the entity list, so a list handed out before by
        /// GetEntityList no longer follows it.
        /// </summary>
        public void Clone()
        {
            entityList = new List<LSEntity>(entityList);
        }

        public override void Destroy()
        {
            entityList.Clear();
            m_listRemove.Clear();
            m_listTempZSort.Clear();
            base.Destroy();
        }

        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            LSEntityManager o = other as LSEntityManager;
            if (o == null)
                return;
            if (entityList.Count != o.entityList.Count)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-entityList.Count", path), entityList.Count.ToString(), o.entityList.Count.ToString());
                return;
            }
            for (int i = 0; i < entityList.Count; i++)
            {
                SnapshotHelper.VerifyOverwrite_LSEntity(string.Format("{0}-entityList[{1}]", path, i), entityList[i], o.entityList[i]);
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityManager)
            {
                LSEntityManager o = other as LSEntityManager;
                if (entityList == null) entityList = new List<LSEntity>();
                entityList.Overwrite(o.entityList);
                if (m_listRemove == null) m_listRemove = new List<LSEntity>();
                m_listRemove.Overwrite(o.m_listRemove);
                m_nTimeScale = o.m_nTimeScale;
                m_lTimeScalePlayer = o.m_lTimeScalePlayer;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
