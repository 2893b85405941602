/*
 * Runs the main-world entity update on each lockstep tick. It assigns render order back to front,
 * updates every entity, hands entities that have finished destroying back to the world's entity
 * pool, then runs collision. Overwrite copies state from another manager at most once per
 * overwrite pass.
 */
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSMainLogicEntityManager : LSEntityManager
    {
        public LSMainLogicEntityManager() : base()
        {

        }

        public LSMainLogicEntityManager(LSEntityWorld entityWorld) : base (entityWorld)
        {

        }

        /// <summary>
        /// The sort runs before the updates, so render queues reflect positions from before this
        /// tick. Entities marked Destorying are removed and recycled in the same pass in which they
        /// were updated, DoRemoveEntity follows the loop, and collision runs last.
        /// </summary>
        public override void UpdateLockstep()
        {
            DrawEntityBackToFront();
            for (int i = 0; i < entityList.Count; ++i)
            {
                LSEntity entity = entityList[i];
                entity.Update();
                if (entity.Destorying)
                {
                    RemoveEntity(entity);
                    entity.EntityWorld.EntityPoolManager.RecycleEntity(entity);
                }
            }
            DoRemoveEntity();

            EntityWorld.CollisionManager.Update();
        }

        /// <summary>
        /// Sorts a copy, so entityList order is untouched, then gives queue values 2, 4, 6 and so
        /// on in sorted order. Null entities, entities without a visual and vehicles are skipped
        /// and do not advance the count.
        /// </summary>
        private void DrawEntityBackToFront()
        {
            m_listTempZSort.Clear();
            m_listTempZSort.AddRange(entityList);
            m_listTempZSort.Sort(CSZSort);

            int fromright = 0;
            int fromBack = 0;
            for (int i = 0; i < m_listTempZSort.Count; ++i)
            {
                LSEntity entity = m_listTempZSort[i];
                if (entity == null)
                {
                    continue;
                }
                if (entity.Visual == null)
                {
                    continue;
                }

                if (entity.IsVehicle)
                {
                    continue;
                }
                fromright = 0;
                fromBack += 2;
                entity.SetZRenderQ(fromBack);
            }
        }

        /// <summary>
        /// Compares model depth when both entities have a model, and z position otherwise, so one
        /// sort can use both rules across different pairs.
        /// </summary>
        private int CSZSort(LSEntity a, LSEntity b)
        {
            if (a == null || b == null)
                return 0;

            AbstractVisual.LSVisual aVisual = a.Visual;
            AbstractVisual.LSVisual bVisual = b.Visual;

            if (aVisual == null || bVisual == null || aVisual.ModelObj == null || bVisual.ModelObj == null)
            {
                return a.Transform.Pos.z.CompareTo(b.Transform.Pos.z);
            }
            else
                return aVisual.CompareVisualDepthTo(bVisual);     
        }

        /// <summary>
        /// HasOverwrite turns a repeated call in the same pass into a no-op; base state is copied
        /// before the custom step.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMainLogicEntityManager)
            {
                LSMainLogicEntityManager entityMgr = other as LSMainLogicEntityManager;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

}
