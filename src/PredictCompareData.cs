/*
 * Snapshot of one entity's state, used to compare a predicted run against the main run.
 * GetCompareData fills a snapshot from an entity, and OverrideData sets the acting fields.
 * CompareData checks commands, attack target, attacker, position, model boxes and animation speed,
 * entity state, and the protect, steady and god flags. It returns one ConfictReason plus a text
 * log of the values. Snapshots live in ring buffer slots and are refilled in place.
 */
using GameData;
using System;
using System.Collections.Generic;
using System.Text;

namespace BattleLogic
{
    public class PredictCompareData
    {
        public string ActingName;
        public string LastActingName;
        public int ActingFrameIndex;
        public int otherPredictTime;

        public LSEntityStateType curStateType;
        public int curStateTime;
        public List<Command> curFrameDoCommand;
        public LSVector behitBox;
        public List<LSVector> attackBox;
        /// <summary>
        /// This field is private, but the static members of this class write and compare it.
        /// </summary>
        int FinalAnimSpeed;
        public LSVector transformPos;
        public long attackTargetBuddyId;
        public long behitAttackerId;
        public bool isInProtect;
        public bool isGod;
        public bool isSteady;

        public void OverrideData(string ActingName, int ActingFrameIndex, string LastActingName, int otherPredictTime)
        {
            this.ActingName = ActingName;
            this.ActingFrameIndex = ActingFrameIndex;
            this.LastActingName = LastActingName;
            this.otherPredictTime = otherPredictTime;
        }

        /// <summary>
        /// Fresh lists are allocated on each call, so the snapshot's lists are never the entity's
        /// own lists.
        /// </summary>
        public static void GetCompareData(PredictCompareData data, LSEntity entity)
        {
            data.curStateType = entity.Behavior.StateMain.GetCurrentChildStateID();
            data.curStateTime = entity.Behavior.StateMain.GetCurrentChildState().curStateExeTime;
            data.curFrameDoCommand = new List<Command>();
            for (int j = 0; j < entity.CommandHandler.curFrameDoCommand.Count; j++)
            {
                data.curFrameDoCommand.Add(entity.CommandHandler.curFrameDoCommand[j]);
            }

            data.behitBox = entity.Model.BodyBox._center;
            data.attackBox = new List<LSVector>();
            foreach (LSBox box in entity.Model.dictAttackBoxes.Values)
            {
                // Only attack boxes whose name contains this substring are kept. They are kept in
                // the dictionary's enumeration order, which CompareData relies on for its
                // index-by-index match.
                if (box.boxName.Contains("PenZhuang"))
                {
                    data.attackBox.Add(box._center);
                }
            }
            data.transformPos = entity.Transform.Pos;
            data.FinalAnimSpeed = entity.Model.FinalAnimSpeed;
            data.attackTargetBuddyId = entity.BehaviorData.attackTargetBuddyId;
            data.behitAttackerId = entity.BehaviorData.behitAttackerId;
            data.isGod = entity.GodComp.IsGod();
            // Without a CountProtectComp the flag is not written and keeps the value from the
            // previous fill of this reused object.
            if (entity.CountProtectComp != null)
                data.isInProtect = entity.CountProtectComp.IsInProtect();
            data.isSteady = entity.SteadyComp.GetSteady() > 0;
        }
        /// <summary>
        /// reason starts at None, and a command mismatch sets Ping outright. Each later category
        /// replaces the current reason only when that category compares lower than it, so which
        /// category wins depends on the enum's order. Command and model differences are tracked
        /// through bCompareSame, while the other checks compare directly. Every section appends its
        /// values to str, prefixed with the marker when mismatched; protect, steady and god values
        /// are logged only on a mismatch.
        /// </summary>
        public static ConfictReason CompareData(PredictCompareData predict, PredictCompareData main, out string str)
        {
            StringBuilder strB = new StringBuilder();
            ConfictReason reason = ConfictReason.None;
            bool bCompareSame = true;

            #region 冲突
            // Commands match only when the counts are equal and each pair has the same input and
            // moveAngle at the same index. ExecuteFrameIndex is logged but not compared.
            if (main.curFrameDoCommand.Count != predict.curFrameDoCommand.Count)
            {
                bCompareSame = false;
            }
            else
            {
                for (int i = 0; i < main.curFrameDoCommand.Count; i++)
                {
                    if (predict.curFrameDoCommand[i].input != main.curFrameDoCommand[i].input
                        || predict.curFrameDoCommand[i].moveAngle != main.curFrameDoCommand[i].moveAngle)
                    {
                        bCompareSame = false;
                    }
                }
            }

            if (!bCompareSame)
            {
                reason = ConfictReason.Ping;
                strB.Append("冲突：");
                // Reset so the model check below starts from a clean flag.
                bCompareSame = true;
            }
            for (int i = 0; i < main.curFrameDoCommand.Count; i++)
            {
                strB.Append("[[[Commandmain command: input"+main.curFrameDoCommand[i].input.ToString() + " angle:" +main.curFrameDoCommand[i].moveAngle.ToString() + " excuIndex:" +main.curFrameDoCommand[i].ExecuteFrameIndex.ToString() );
            }
            for (int i = 0; i < predict.curFrameDoCommand.Count; i++)
            {
                strB.Append("  predict command: input" + predict.curFrameDoCommand[i].input.ToString() + " angle:" + predict.curFrameDoCommand[i].moveAngle.ToString() + " excuIndex:" + predict.curFrameDoCommand[i].ExecuteFrameIndex.ToString());
            }
            strB.Append("]]]");
            #endregion

            if (predict.attackTargetBuddyId != main.attackTargetBuddyId)
            {
                if (ConfictReason.Attack < reason)
                    reason = ConfictReason.Attack;
                strB.Append("冲突：");
            }
            strB.Append("[[[main attackTargetBuddyId："+ main.attackTargetBuddyId.ToString() + "predict attackTargetBuddyId:" + predict.attackTargetBuddyId.ToString()+"]]]");

            if (predict.behitAttackerId != main.behitAttackerId)
            {
                if (ConfictReason.BeHit < reason)
                    reason = ConfictReason.BeHit;
                strB.Append("冲突：");
            }
            strB.Append("[[[main behitAttackerId：" + main.behitAttackerId.ToString() + "predict behitAttackerId:" + predict.behitAttackerId.ToString() + "]]]");

            if (predict.transformPos != main.transformPos)
            {
                if (ConfictReason.Transform < reason)
                    reason = ConfictReason.Transform;
                strB.Append("冲突：");
            }
            strB.Append("[[[main transformPos：" + main.transformPos.ToString() + "predict transformPos:" + predict.transformPos.ToString() + "]]]");

            // The model check covers the body box center, the attack box centers and
            // FinalAnimSpeed.
            if (predict.behitBox != main.behitBox)
            {
                bCompareSame = false;
            }
            // A differing attack box count is a mismatch; boxes are compared up to the shorter list.
            if (predict.attackBox.Count != main.attackBox.Count)
                bCompareSame = false;
            for (int i = 0; i < Math.Min(predict.attackBox.Count, main.attackBox.Count); i++)
            {
                if (predict.attackBox[i] != main.attackBox[i])
                {
                    bCompareSame = false;
                }
            }
            if (predict.FinalAnimSpeed != main.FinalAnimSpeed)
            {
                bCompareSame = false;
            }
            if (!bCompareSame)
            {
                if (ConfictReason.Model < reason)
                    reason = ConfictReason.Model;
                strB.Append("冲突：");
                bCompareSame = true;
            }
            strB.Append("[[[Model Main FinalAnimSpeed:" + main.FinalAnimSpeed.ToString() + " Predict FinalAnimSpeed:" + predict.FinalAnimSpeed.ToString());
            strB.Append("Main behitBox:" + main.behitBox.ToString() + " Predict behitBox:" + predict.behitBox.ToString());
            for (int i = 0; i < Math.Min(predict.attackBox.Count, main.attackBox.Count); i++)
            {
                strB.Append("Main attackBox:" + main.attackBox[i].ToString() + " Predict attackBox:" + predict.attackBox[i].ToString());
            }
            strB.Append("]]]");
            // Entity state mismatches when either the child state ID or its elapsed time differs,
            // for example the same state at time 4 versus 5.
            if (predict.curStateType != main.curStateType || predict.curStateTime != main.curStateTime)
            {
                if (ConfictReason.EntityState < reason)
                    reason = ConfictReason.EntityState;
                strB.Append("冲突：");
            }
            strB.Append("[[[ConfictReason.EntityState Main StateType:" + main.curStateType.ToString() + " Predict StateType:" + predict.curStateType.ToString());
            strB.Append(" Main curStateTime:" + main.curStateTime.ToString() + " Predict curStateTime:" + predict.curStateTime.ToString() + "]]]");
            if (predict.isInProtect != main.isInProtect)
            {
                if (ConfictReason.Protect < reason)
                    reason = ConfictReason.Protect;
                strB.Append("冲突：");
                strB.Append("[[[main protect：" + main.isInProtect.ToString() + "predict protect:" + predict.isInProtect.ToString() + "]]]");
            }
            if (predict.isSteady != main.isSteady)
            {
                if (ConfictReason.Steady < reason)
                    reason = ConfictReason.Steady;
                strB.Append("冲突：");
                strB.Append("[[[main steady：" + main.isSteady.ToString() + "predict steady:" + predict.isSteady.ToString() + "]]]");
            }
            if (predict.isGod != main.isGod)
            {
                if (ConfictReason.God < reason)
                    reason = ConfictReason.God;
                strB.Append("冲突：");
                strB.Append("[[[main god：" + main.isGod.ToString() + "predict god:" + predict.isGod.ToString() + "]]]");

            }
            str = strB.ToString();
            return reason;
        }
    }
}
