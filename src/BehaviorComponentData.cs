/*
 * Behavior component data that takes part in snapshots. An abstract base's Overwrite skips objects
 * OverwriteManager already reports and otherwise hands the source to Overwrite_Custom.
 * ForbidEscapeData holds a current and a total frame count plus two buddy id lists, which its Add
 * methods keep free of repeats. OverrideData copies just the two counts, while Overwrite also
 * mirrors both lists, so Overwrite is the call to use when the lists must follow the source.
 */
using DeepCopy;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public abstract class BehaviorComponentData : GFramework.ISnapshotData
    {
        public abstract void Reset();
        public abstract void OverrideData(BehaviorComponentData componentData);

        /// <summary>
        /// Returns at once when OverwriteManager.HasOverwrite reports this instance, so a second
        /// request for the same object in one pass does no work.
        /// </summary>
        public virtual void Overwrite(BehaviorComponentData other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            Overwrite_Custom(other);
        }
    }


    [DeepCopy.Snapshot]
    public class ForbidEscapeData : BehaviorComponentData
    {
        /// <summary>
        /// Both counts start at 0 and Reset puts them back to 0; OverrideData and Overwrite copy
        /// them from another instance.
        /// </summary>
        int curForbidEscapeTime = 0;
        int forbidEscapeTime ;
        /// <summary>
        /// 当前帧数
        /// </summary>
        public int CurForbidEscapeTime { get { return curForbidEscapeTime; } set { curForbidEscapeTime = value; } }

        /// <summary>
        /// 禁锢总帧数
        /// </summary>
        public int ForbidEscapeTime { get => forbidEscapeTime; set => forbidEscapeTime = value; }


        /// <summary>
        /// 源头禁锢id
        /// </summary>
        public List<long> sourceBuddyIdList = new List<long>();

        /// <summary>
        /// 目标禁锢id
        /// </summary>
        public List<long> targetBuddyIdList = new List<long>();

        public override void Reset()
        {
            forbidEscapeTime = 0;
            curForbidEscapeTime = 0;
            this.sourceBuddyIdList.Clear();
            this.targetBuddyIdList.Clear();
        }

        /// <summary>
        /// Adds the id once; a repeat call leaves the list unchanged, so adding 7, 7, 9 gives [7,
        /// 9].
        /// </summary>
        public void AddSourceBuddy(long buddyId)
        {
            if(!sourceBuddyIdList.Contains(buddyId))
            {
                this.sourceBuddyIdList.Add(buddyId);
            }
        }

        /// <summary>
        /// List.Remove drops the first match; because AddSourceBuddy keeps ids unique, that takes
        /// the id out completely. An absent id leaves the list as it is.
        /// </summary>
        public void RemoveSourceBuddy(long buddyId)
        {
            if (sourceBuddyIdList.Contains(buddyId))
            {
                this.sourceBuddyIdList.Remove(buddyId);
            }
        }

        public void AddTargetBuddy(long buddyId)
        {
            if (!targetBuddyIdList.Contains(buddyId))
            {
                this.targetBuddyIdList.Add(buddyId);
            }
        }

        public void ClearSourceForbid()
        {
            this.sourceBuddyIdList.Clear();
        }

        public void ClearTargetForbid()
        {
            this.targetBuddyIdList.Clear();
        }

        /// <summary>
        /// Copies the two frame counts alone; both buddy lists keep their current contents. The
        /// argument must be a ForbidEscapeData, because the as-cast yields null for any other type
        /// and the next line dereferences it.
        /// </summary>
        public override void OverrideData(BehaviorComponentData componentData)
        {
            ForbidEscapeData forbidEscapeData = componentData as ForbidEscapeData;
            curForbidEscapeTime = forbidEscapeData.curForbidEscapeTime;
            forbidEscapeTime = forbidEscapeData.forbidEscapeTime;
        }
    
        /// <summary>
        /// The guard runs first, so an object OverwriteManager already reports is left alone. For a
        /// ForbidEscapeData source, both counts are copied and both lists mirrored. base.Overwrite
        /// and Overwrite_Custom then run for any source type.
        /// </summary>
        public override void Overwrite(BehaviorComponentData other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other is ForbidEscapeData)
            {
                ForbidEscapeData T = other as ForbidEscapeData;
                this.curForbidEscapeTime = T.curForbidEscapeTime;
                this.forbidEscapeTime = T.forbidEscapeTime;
                // A null source list makes this list null. Otherwise a missing list is created
                // first, so the list Overwrite extension has a target.
                if (T.sourceBuddyIdList == null)
                {
                    this.sourceBuddyIdList = null;
                }
                else
                {
                    if (this.sourceBuddyIdList == null) this.sourceBuddyIdList = new List<long>();
                    this.sourceBuddyIdList.Overwrite(T.sourceBuddyIdList);
                }
                if (T.targetBuddyIdList == null)
                {
                    this.targetBuddyIdList = null;
                }
                else
                {
                    if (this.targetBuddyIdList == null) this.targetBuddyIdList = new List<long>();
                    this.targetBuddyIdList.Overwrite(T.targetBuddyIdList);
                }
                
            }
            base.Overwrite(other);
            Overwrite_Custom(other);

        }
    
    }
}
