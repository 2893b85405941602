/*
 * Pairs runtime battle conditions with an action and gives both types snapshot support. Overwrite
 * copies another instance's state into this one in place. VerifyOverwrite walks the same fields
 * and reports each mismatch to OverwriteManager under a dash-joined path, for example
 * "root-battleActionBT-actionUid". Single child objects are compared only when both sides exist
 * and share a runtime type. Overwrite creates missing actions and action parameters from the
 * source's runtime type.
 */
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    public partial class RunTimeConditionActionCell : GFramework.ISnapshotData
    {
        /// <summary>
        /// 前置条件，只需要判断一次
        /// </summary>
        public List<RunTimeBattleCondition> battleConditionsRT = null;

        /// <summary>
        /// 动作
        /// </summary>
        public RunTimeBattleAction battleActionBT = null;

        #region custom
        public virtual void VerifyOverwrite(string path, RunTimeConditionActionCell other)
        {
            // When this side is null, only a non-null other is reported; if this side is non-null,
            // a null action on the other side is reported and the condition list goes to the helper.
            if (this.battleConditionsRT == null)
                { if (other.battleConditionsRT != null) OverwriteManager.PushErrorOverwrite($"{path}-battleConditionsRT", "null", "not null"); }
            else
            {
                // List comparison, including the case where the other list is null, is handed to
                // the helper.
                BattleLogicEx_Verify.VerifyOverwrite(this.battleConditionsRT, $"{path}-battleConditionsRT", other.battleConditionsRT);
            }
            if (this.battleActionBT == null)
                { if (other.battleActionBT != null) OverwriteManager.PushErrorOverwrite($"{path}-battleActionBT", "null", "not null"); }
            else
            {
                if (other.battleActionBT == null) {
                    OverwriteManager.PushErrorOverwrite($"{path}-battleActionBT", "not null", "null");
                } else if (this.battleActionBT.GetType() != other.battleActionBT.GetType()) {
                    // A type mismatch is reported, and the children are not compared.
                    OverwriteManager.PushErrorOverwrite($"{path}-battleActionBT", "type:" + this.battleActionBT.GetType(), "type:" + other.battleActionBT.GetType());
                } else {
                    this.battleActionBT.VerifyOverwrite($"{path}-battleActionBT", other.battleActionBT);
                }
            }
        }

        /// <summary>
        /// Skips the whole copy when OverwriteManager.HasOverwrite reports this instance. A null
        /// source field nulls the target; otherwise the existing target is filled in place.
        /// </summary>
        public virtual void Overwrite(RunTimeConditionActionCell other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.battleConditionsRT == null)
            { this.battleConditionsRT = null; }
            else
            {
                if (this.battleConditionsRT == null) this.battleConditionsRT = new List<RunTimeBattleCondition>();
                BattleLogicExtension.Overwrite(this.battleConditionsRT, other.battleConditionsRT);
            }
            if (other.battleActionBT == null)
            { this.battleActionBT = null; }
            else
            {
                // The source's own runtime type is created here so that a subclass's Overwrite,
                // and its extra fields, apply for a fresh target.
                if (this.battleActionBT == null) this.battleActionBT = Activator.CreateInstance(other.battleActionBT.GetType()) as RunTimeBattleAction;
                // Runs on either the reused action or the newly created one; a reused action keeps
                // its own runtime type.
                this.battleActionBT.Overwrite(other.battleActionBT);
            }
            // The custom hook runs last, after every field has been copied.
            Overwrite_Custom((GFramework.ISnapshotData)other);
        }

        #endregion

    }


    public partial class RunTimeBattleAction : GFramework.ISnapshotData
    {

        /// <summary>
        /// Copied as the base container type; Overwrite creates it with new, not from the source's
        /// type.
        /// </summary>
        public RunTimeConditionActionContainerParam containerParam = null;
        public GameData.BattleActionParam actionParam = null;
        public bool actionHasBegin = false;
        public int actionUid = 0;

        #region custom
        /// <summary>
        /// Follows the same null-then-type-then-descend pattern as the cell. Plain fields are
        /// reported as text, so actionUid 3 against 5 pushes "3" and "5".
        /// </summary>
        public virtual void VerifyOverwrite(string path, RunTimeBattleAction other)
        {
            if (this.containerParam == null)
                { if (other.containerParam != null) OverwriteManager.PushErrorOverwrite($"{path}-containerParam", "null", "not null"); }
            else
            {
                if (other.containerParam == null) {
                    OverwriteManager.PushErrorOverwrite($"{path}-containerParam", "not null", "null");
                } else if (this.containerParam.GetType() != other.containerParam.GetType()) {
                    OverwriteManager.PushErrorOverwrite($"{path}-containerParam", "type:" + this.containerParam.GetType(), "type:" + other.containerParam.GetType());
                } else {
                    this.containerParam.VerifyOverwrite($"{path}-containerParam", other.containerParam);
                }
            }
            if (this.actionParam == null)
                { if (other.actionParam != null) OverwriteManager.PushErrorOverwrite($"{path}-actionParam", "null", "not null"); }
            else
            {
                if (other.actionParam == null) {
                    OverwriteManager.PushErrorOverwrite($"{path}-actionParam", "not null", "null");
                } else if (this.actionParam.GetType() != other.actionParam.GetType()) {
                    OverwriteManager.PushErrorOverwrite($"{path}-actionParam", "type:" + this.actionParam.GetType(), "type:" + other.actionParam.GetType());
                } else {
                    this.actionParam.VerifyOverwrite($"{path}-actionParam", other.actionParam);
                }
            }
            if (!(this.actionHasBegin == other.actionHasBegin)) { OverwriteManager.PushErrorOverwrite($"{path}-actionHasBegin", this.actionHasBegin + "", other.actionHasBegin + "");} 
            if (!(this.actionUid == other.actionUid)) { OverwriteManager.PushErrorOverwrite($"{path}-actionUid", this.actionUid + "", other.actionUid + "");} 
        }

        /// <summary>
        /// Skips the copy when HasOverwrite reports this instance. containerParam is created as the
        /// base type, while actionParam is created from the source's runtime type, so a derived
        /// param's Overwrite applies.
        /// </summary>
        public virtual void Overwrite(RunTimeBattleAction other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.containerParam == null)
            { this.containerParam = (RunTimeConditionActionContainerParam)null; }
            else
            {
                if (this.containerParam == null) this.containerParam = new RunTimeConditionActionContainerParam();
                this.containerParam.Overwrite(other.containerParam);
            }
            if (other.actionParam == null)
            { this.actionParam = (GameData.BattleActionParam)null; }
            else
            {
                if (this.actionParam == null) this.actionParam = Activator.CreateInstance(other.actionParam.GetType()) as GameData.BattleActionParam;
                this.actionParam.Overwrite(other.actionParam);
            }
            // Plain values are copied directly, including whether the action has already begun.
            this.actionHasBegin = other.actionHasBegin;
            this.actionUid = other.actionUid;
            Overwrite_Custom((GFramework.ISnapshotData)other);
        }

        #endregion

    }

}
