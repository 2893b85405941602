/*
 * Runs an entity's battle conditions once per tick. Each condition of a checked type writes its
 * curTickResult. Every condition-action cell then combines its conditions' results and fires its
 * action when the result is true. Finally the event-driven results and flags are cleared.
 * Conditions, event flags and buff queues live in a component data object taken from the parent
 * entity, which this class reads and clears but never sets to true. VerifyOverwrite and Overwrite
 * compare and copy that data against another instance of this system.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSBattleConditionsSystem:EntitySystemBase
    {
        /// <summary>
        /// Holds allBattleConditionDic (condition type, then int key, to runtime condition),
        /// allBattleConditionActionDataDic, and the OnBehit, OnBeAttackBox and OnDead flags and
        /// buff queues. Update uses it without a null check, so it must be set before Update runs.
        /// </summary>
        private LSBattleConditionComponentData componentData;
        /// <summary>
        /// Reports a mismatch under the path suffix "-componentData" when exactly one side is null
        /// or the runtime types differ. Only when both sides are present and of the same type does
        /// it hand the comparison to the data object; the base check runs in every case.
        /// </summary>
        public override void VerifyOverwrite(string path, EntitySystemBase other)
        {
            if (other is LSBattleConditionsSystem)
            {
                var   o = other as LSBattleConditionsSystem;
                if (componentData == null)
                {
                    if (o.componentData != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-componentData", "null", "not null");
                }
                else
                {
                    if (o.componentData == null)
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-componentData", "not null", "null");
                    }
                    else if (componentData.GetType() != o.componentData.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-componentData", $"type:{componentData.GetType()}", $"type:{o.componentData.GetType()}");
                    }
                    else
                    {
                         componentData.VerifyOverwrite($"{path}-componentData", o.componentData);
                    }
                }
            }
            base.VerifyOverwrite(path, other);
        }

        /// <summary>
        /// Leaves componentData null; Overwrite creates it when the source system has one.
        /// </summary>
        public LSBattleConditionsSystem()
        {
        }

        /// <summary>
        /// Fetches the shared component data from the parent entity under the
        /// LSConditionActionComponent key, so flags set on that data elsewhere are what
        /// CheckCondition later reads.
        /// </summary>
        public LSBattleConditionsSystem(LSGame game, LSEntity entity):base(game, entity)
        {
            componentData = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
        }

        public override void Update()
        {
            // Event conditions are checked only when their trigger flag or buff list is set.
            // Normal, IntervalTime, Always, AbilityStateChange and CurrentHpChange are checked on
            // every tick.
            CheckConditionByType(LSBattleConditionDefine.Normal);
            CheckConditionByType(LSBattleConditionDefine.LSBattleCondition_IntervalTime);
            CheckConditionByType(LSBattleConditionDefine.Always);
            if (componentData.OnBehit)
            {
                CheckConditionByType(LSBattleConditionDefine.OnEntityBeHit);
                CheckConditionByType(LSBattleConditionDefine.OnEntityBeHit_BasedOnAttack);
            }

            if (componentData.ToEnterBuffs.Count > 0)
            {
                CheckConditionByType(LSBattleConditionDefine.OnEntityAddBuff);
            }
            if (componentData.ToExitBuffs.Count > 0)
            {
                CheckConditionByType(LSBattleConditionDefine.OnEntityRemoveBuff);
            }

            CheckConditionByType(LSBattleConditionDefine.AbilityStateChange);
            CheckConditionByType(LSBattleConditionDefine.CurrentHpChange);

            if (componentData.OnDead)
            {
                CheckConditionByType(LSBattleConditionDefine.EntityIsDead);
            }

            // Runs only after all checks above, because each cell reads curTickResult values
            // written in this same tick.
            foreach (var actionTable in componentData.allBattleConditionActionDataDic.Values)
            {
                CheckDoAction(actionTable);
            }

            //上一周期的onBeHit
            if (componentData.OnBehit)
            {
                // The reset block runs after the actions, so an event flag counts for exactly one
                // tick. A hit flagged before tick N makes OnEntityBeHit results true for tick N's
                // actions. Those results are then set back to false and the flag is cleared.
                ResetConditionResultByType(LSBattleConditionDefine.OnEntityBeHit);
                ResetConditionResultByType(LSBattleConditionDefine.OnEntityBeHit_BasedOnAttack);
                componentData.OnBehit = false;
            }
            if (componentData.ToEnterBuffs.Count > 0)
            {
                ResetConditionResultByType(LSBattleConditionDefine.OnEntityAddBuff);
                componentData.ToEnterBuffs.Clear();
            }
            if (componentData.ToExitBuffs.Count > 0)
            {
                ResetConditionResultByType(LSBattleConditionDefine.OnEntityRemoveBuff);
                componentData.ToExitBuffs.Clear();
            }

            // OnBeAttackBox is cleared here, while CheckCondition reads it directly for
            // OnEntityBeAttacked conditions.
            if (componentData.OnBeAttackBox)
            {
                ResetConditionResultByType(LSBattleConditionDefine.OnEntityBeAttacked);
                componentData.OnBeAttackBox = false;
            }
            // AbilityStateChange results are cleared every tick, with no flag guarding them, after
            // being re-evaluated at the top of Update.
            ResetConditionResultByType(LSBattleConditionDefine.AbilityStateChange);

            if (componentData.OnDead)
            {
                ResetConditionResultByType(LSBattleConditionDefine.EntityIsDead);
                componentData.OnDead = false;
            }
        }

        /// <summary>
        /// A condition type with no entry in the dictionary is simply skipped. Otherwise every
        /// condition of that type is re-evaluated in dictionary order.
        /// </summary>
        private void CheckConditionByType(LSBattleConditionDefine conditionType)
        {
            if (componentData.allBattleConditionDic.TryGetValue(conditionType,
                out Dictionary<int, RunTimeBattleCondition> conditions))
            {
                foreach (var condition in conditions.Values)
                {
                    CheckCondition(condition);
                }
            }
        }

        /// <summary>
        /// Only clears curTickResult; conditionCheckTimes is left as it was, so Normal conditions
        /// stay spent.
        /// </summary>
        private void ResetConditionResultByType(LSBattleConditionDefine conditionType)
        {
            if (componentData.allBattleConditionDic.TryGetValue(conditionType,
                out Dictionary<int, RunTimeBattleCondition> conditions))
            {
                foreach (var condition in conditions.Values)
                {
                    condition.curTickResult = false;
                }
            }
        }

        /// <summary>
        /// Folds each cell's conditions left to right with no precedence: the first result seeds
        /// isOk, then andOr 0 means AND and 1 means OR. For example, results true, false(OR),
        /// false(AND) give true, then true, then false. Any other andOr value leaves isOk
        /// unchanged, and the first condition's andOr is never read. A cell with no conditions
        /// stays false and fires nothing.
        /// </summary>
        public void CheckDoAction(RunTimeConditionActionContainer data)
        {
            if (data != null)
            {
                for (int i = 0; i < data.cells.Count; i++)
                {
                    RunTimeConditionActionCell cell = data.cells[i];
                    bool isOk = false;
                    for (int j = 0; j < cell.battleConditionsRT.Count; j++)
                    {
                        if (j == 0)
                        {
                            isOk = cell.battleConditionsRT[j].curTickResult;
                        }
                        else
                        {
                            if (cell.battleConditionsRT[j].conditionParam.andOr == 0)
                            {
                                isOk = isOk && cell.battleConditionsRT[j].curTickResult;
                            }
                            else if (cell.battleConditionsRT[j].conditionParam.andOr == 1)
                            {
                                isOk = isOk || cell.battleConditionsRT[j].curTickResult;
                            }
                        }
                    }

                    if (isOk)
                    {
                        // Each true cell fires independently, so several cells in one container
                        // can act in the same tick.
                        LSBattleActionEventManager.Instance.DoAction(game,cell.battleActionBT, Parent);
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates one condition. Flag-driven types read the component data directly, and
        /// everything else is asked of LSBattleConditionManager. conditionCheckTimes counts
        /// successful evaluations across ticks.
        /// </summary>
        private void CheckCondition(RunTimeBattleCondition conditionRunTime)
        {
            BattleConditionParam conditionParam = conditionRunTime.conditionParam;
            bool isOk = false;
            switch (conditionParam.conditionEventType)
            {
                case LSBattleConditionDefine.Normal:
                    // Normal is true only until its first success. The first pass has count 0 and
                    // gives true, which raises the count to 1, so every later tick gives false.
                    isOk = conditionRunTime.conditionCheckTimes == 0;
                    break;
                case LSBattleConditionDefine.OnEntityBeHit:
                    //不管是被什么形式打到，都满足
                    isOk = componentData.OnBehit;
                    break;
                case LSBattleConditionDefine.OnEntityBeAttacked:
                    isOk = componentData.OnBeAttackBox;
                    break;
                case LSBattleConditionDefine.EntityIsDead:
                    isOk = componentData.OnDead;
                    break;
                default:
                    //默认检查管理器
                    isOk = LSBattleConditionManager.Instance.Check(game,Parent, conditionRunTime);
                    break;
            }

            if (isOk)
                conditionRunTime.conditionCheckTimes++;

            // Written on every call, so a failed check also clears a result left from an earlier
            // tick.
            conditionRunTime.curTickResult = isOk;
        }

        /// <summary>
        /// Skips everything, including the base calls, when LSBase.HasOverwrite(this) is true. A
        /// null source data nulls ours. Otherwise our existing data object is reused, or created if
        /// missing, and copied into in place.
        /// </summary>
        public override void Overwrite(EntitySystemBase other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSBattleConditionsSystem)
            {
                var o = other as LSBattleConditionsSystem;
                if (o.componentData == null)
                {
                    componentData = null;
                }
                else
                {
                    if (componentData == null) componentData = new LSBattleConditionComponentData();
                    componentData.Overwrite(o.componentData);
                }
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
