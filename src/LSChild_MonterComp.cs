/*
 * Parse turns id text into pending buddy ids; once attached, each Update looks pending ids up and
 * moves found entities to the child list with this entity as Owner, and the first Update that
 * finds this entity dead kills the living children.
 */
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Placed monsters that belong to this one (PlaceEntityInfo.child_monter_entitys, their ids
    /// separated by ';' or ','). The children are found in the world as they appear, get this
    /// entity as owner, and die with it.
    /// </summary>
    [Snapshot]
    public class LSChild_MonterComp : LSLogicComponent
    {
        /// <summary>
        /// Ids still not found in the world; an id leaves this list when its entity is found, so
        /// each child gets its Owner set once.
        /// </summary>
        private List<long> m_listChildID = new List<long>();
        private List<LSEntity> m_listChild = new List<LSEntity>();
        private bool m_bAttached;
        /// <summary>
        /// Set when the children are killed, so the kill runs once.
        /// </summary>
        private bool m_bChildrenKilled;

        /// <summary>
        /// Clears all state so a pooled instance starts with no ids, children or flags.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            m_listChildID.Clear();
            m_listChild.Clear();
            m_bAttached = false;
            m_bChildrenKilled = false;
        }

        public void Parse(string childEntitys)
        {
            m_listChildID.Clear();
            if (string.IsNullOrEmpty(childEntitys))
                return;
            // Blanks, non-numbers and 0 are dropped: "12; 34,x,0" gives 12 and 34.
            string[] ids = childEntitys.Split(';', ',');
            for (int i = 0; i < ids.Length; i++)
            {
                long id;
                if (long.TryParse(ids[i].Trim(), out id) && id != 0)
                    m_listChildID.Add(id);
            }
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            m_bAttached = true;
            FindChildren();
        }

        private void FindChildren()
        {
            // Walks backward so RemoveAt does not skip the next id.
            for (int i = m_listChildID.Count - 1; i >= 0; i--)
            {
                LSEntity child = Parent.EntityWorld.EntityManager.GetEntityByBuddyid(m_listChildID[i]);
                if (child == null)
                    continue;
                child.Owner = Parent;
                m_listChild.Add(child);
                m_listChildID.RemoveAt(i);
            }
        }

        public override void Update()
        {
            base.Update();
            // Before AttachToWorld no lookups or kills run.
            if (!m_bAttached)
                return;
            if (m_listChildID.Count > 0)
                FindChildren();
            if (!m_bChildrenKilled && Parent.Attribute != null && !Parent.Attribute.IsAlive)
            {
                m_bChildrenKilled = true;
                for (int i = 0; i < m_listChild.Count; i++)
                {
                    LSEntity child = m_listChild[i];
                    // Children already dead, being destroyed or without behaviour or attribute are
                    // skipped; the rest die as OwnerDead, credited to this entity's killer.
                    if (child != null && !child.Destorying && child.Behavior != null && child.Attribute != null && child.Attribute.IsAlive)
                        child.Behavior.DoDead(GameData.DeadType.OwnerDead, Parent.Killer);
                }
            }
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSChild_MonterComp src = other as LSChild_MonterComp;
            if (src != null)
            {
                m_listChildID.Clear();
                m_listChildID.AddRange(src.m_listChildID);
                m_listChild.Overwrite(src.m_listChild);
                m_bAttached = src.m_bAttached;
                m_bChildrenKilled = src.m_bChildrenKilled;
            }
            base.Overwrite(other);
        }
    }
}
