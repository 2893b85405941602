/*
 * A pooled component that records the BuddyIDs of entities so callers can later ask whether an
 * entity was already added. AddHurtList keeps each ID at most once, and the list empties on
 * ClearHurtList or when the pool takes the instance back. OverrideData and Overwrite copy another
 * instance's list into this one, the latter for snapshot copying. The other lifecycle overrides
 * only forward to the base class.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSCollisionEntityHurtList : LSLogicComponent
    {
        /// <summary>
        /// Keyed by BuddyID, not by entity reference, so entities that share a BuddyID count as one
        /// entry; Contains is a linear scan.
        /// </summary>
        private List<long> lstExemptID = new List<long>();

        override public void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object obj) 
        { 
        }

        /// <summary>
        /// Clearing here keeps a pooled instance from carrying IDs into its next use.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            lstExemptID.Clear();
        }

        public override void PostInit()
        {
            base.PostInit();
        }
        public override void Update() 
        {
            base.Update();
        }

        public override void Destroy() 
        {
            base.Destroy();
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        /// <summary>
        /// The Contains check keeps IDs unique, so adding the same entity again changes nothing.
        /// </summary>
        public void AddHurtList(LSEntity entity)
        {
            if (!lstExemptID.Contains(entity.BuddyID))
            {
                lstExemptID.Add(entity.BuddyID);
            }
        }

        public bool CheckHurtList(LSEntity entity)
        {
            if (lstExemptID.Contains(entity.BuddyID))
            {
                return true;
            }
            return false;
        }

        public void RemoveEntityFormHurtList(LSEntity entity)
        {
            if (lstExemptID.Contains(entity.BuddyID)) lstExemptID.Remove(entity.BuddyID);
        }
        public void ClearHurtList()
        {
            lstExemptID.Clear();
        }

        /// <summary>
        /// Copies element by element into the existing list instead of sharing the source list, so
        /// later changes to one do not touch the other.
        /// </summary>
        public void OverrideData(LSCollisionEntityHurtList data)
        {
            lstExemptID.Clear();
            List<long> srcLstExemptID = data.lstExemptID;
            for (int i = 0; i < srcLstExemptID.Count; i++)
            {
                lstExemptID.Add(srcLstExemptID[i]);
            }
        }
        override public void Overwrite(LSComponent other)
        {
            // Returns early when LSBase.HasOverwrite reports this instance; otherwise the list is
            // copied before the base and custom overwrites run.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSCollisionEntityHurtList)
            {
                var dest = other as LSCollisionEntityHurtList;
                // A null source list makes this list null; otherwise this list is created if
                // needed and refilled through the Overwrite extension on List.
                if (dest.lstExemptID == null) { lstExemptID = null; } else { if (this.lstExemptID == null)this.lstExemptID = new System.Collections.Generic.List<long>(); lstExemptID.Overwrite(dest.lstExemptID); }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
