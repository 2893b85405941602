/*
 * Keeps per-Type free lists of IHeapPoolObject instances for reuse. Recycle files an object under
 * whatever Type the caller passes, and Get hands back the oldest object filed under that Type, or
 * null when none is waiting.
 */
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public class HeapObjectPoolManager
    {
        LSGame game;
        /// <summary>
        /// Holds one list per Type, created on the first Recycle of that Type; Get never creates
        /// lists.
        /// </summary>
        Dictionary<Type, List<IHeapPoolObject>> entityPool;

        public HeapObjectPoolManager(LSGame lsgame)
        {
            game = lsgame;
            CreateEntityPool();
        }

        public void CreateEntityPool()
        {
            entityPool = new Dictionary<Type, List<IHeapPoolObject>>();
            
        }

        /// <summary>
        /// Takes from index 0, so objects come back in the order they were recycled; RemoveAt(0)
        /// shifts the rest of the list down.
        /// </summary>
        public IHeapPoolObject Get(Type type)
        {
            IHeapPoolObject entity = null;
            List<IHeapPoolObject> entitylist = null;
            if (entityPool.TryGetValue(type, out entitylist))
            {
                if (entitylist.Count > 0)
                {
                    entity = entitylist[0];
                    entitylist.RemoveAt(0);
                }
            }
            return entity;
        }

        /// <summary>
        /// No reset or duplicate check happens here, so recycling the same object twice lets Get
        /// return it twice.
        /// </summary>
        public void Recycle(Type type, IHeapPoolObject obj)
        {
            List<IHeapPoolObject> entitylist = null;
            if (entityPool.TryGetValue(type, out entitylist))
            {
                entitylist.Add(obj);
            }
            else
            {
                entitylist = new List<IHeapPoolObject>();
                entitylist.Add(obj);
                entityPool.Add(type, entitylist);
            }            
        }

        /// <summary>
        /// Drops every pooled object and list but keeps the dictionary, so the pool stays usable.
        /// </summary>
        public void Destroy()
        {
            entityPool.Clear();
        }
    }
}
