/*
 * Snapshot record that pairs an integer key with a list of ability IDs. Overwrite copies another
 * instance's state into this one in place, returning early when OverwriteManager.HasOverwrite
 * reports this instance, and then runs the Overwrite_Custom hook.
 */
using System.Collections.Generic;
using GameData;
using GFramework;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public sealed partial class LSAbilityList : ISnapshotData
    {
        public int key;
        public List<int> lstAbilityIDs;

        public LSAbilityList(){}
        /// <summary>
        /// Stores the caller's list reference as is, so later changes the caller makes to that list
        /// show here too.
        /// </summary>
        public LSAbilityList(int key, List<int> abilityIDs)
        {
            this.key = key;
            lstAbilityIDs = abilityIDs;
        }

        public void Overwrite(LSAbilityList other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;

            this.key = other.key;
            if (other.lstAbilityIDs == null) this.lstAbilityIDs = null;
            else
            {
                if (this.lstAbilityIDs == null) this.lstAbilityIDs = new List<int>();
                this.lstAbilityIDs.Overwrite(other.lstAbilityIDs);
            }

            Overwrite_Custom(other);
        }
    }
}
