/*
 * Holds the behavior systems of one entity and passes each logic and visual update on to them, in
 * the order they were added. Init must run first: it stores the game and parent and creates the
 * list that AddSystemToList fills, and each new system is initialized with that same game and
 * parent. Destroy empties the list and drops both references. Overwrite copies the list and the
 * parent from another manager.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    public class BehaviorSystemManager : LSBase_Entity
    {
        List<BehaviorSystemBase> BehaviorSystemList;
        protected LSEntity parent;

        public virtual void Init(LSGame game, LSEntity Parent)
        {
            this.game = game;
            parent = Parent;
            BehaviorSystemList = new List<BehaviorSystemBase>();
        }

        public void AddSystemToList<T>() where T : BehaviorSystemBase, new()
        {
            T tmp = new T();
            tmp.Init(game, parent);
            BehaviorSystemList.Add(tmp);
        }

        public void Update()
        {
            for (int i = 0; i < BehaviorSystemList.Count; i++)
            {
                BehaviorSystemList[i].Update();
            }
        }

        public void UpdateVisual()
        {
            for (int i = 0; i < BehaviorSystemList.Count; i++)
            {
                BehaviorSystemList[i].UpdateVisual();
            }
        }

        public void Destroy()
        {
            BehaviorSystemList.Clear();
            game = null;
            parent = null;
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorSystemManager)
            {
                var data = other as BehaviorSystemManager;
                // A null source list makes this list null. Otherwise this list is created when
                // missing and filled from the source through the list Overwrite extension.
                if (data.BehaviorSystemList == null) { BehaviorSystemList = null; }
                else { if (BehaviorSystemList == null) BehaviorSystemList = new List<BehaviorSystemBase>(); BehaviorSystemList.Overwrite(data.BehaviorSystemList); }
                parent = SnapshotHelper.Overwrite_LSEntity(parent, data.parent);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
