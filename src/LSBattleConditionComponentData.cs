/*
 * Keeps an entity's runtime battle conditions and condition-action containers, plus attribute sets
 * keyed by uid and their summed total. AddBattleConditionActionData numbers a container, its
 * conditions and its actions from three private counters. It indexes each condition by event type
 * in allBattleConditionDic and stores the container by its uid; RemoveBattleConditionActionData
 * undoes this and ends the actions. Init must run before these calls because it creates every
 * collection. InitOnGetFromPool resets the flags and counters, and ResetOnRecycleByPool empties
 * the collections.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;
namespace BattleLogic
{
    /// <summary>
    /// 战斗条件和战斗行为的组件容器
    /// 每个缘由的条件和行为都归属于他们的绑定组件的conditionUid和conditionUid下
    /// </summary>
    [Snapshot]
    public class LSBattleConditionComponentData : EntityComponentData
    {
        /// <summary>
        /// 所有条件依据类型分类的字典
        /// </summary>
        public Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>> allBattleConditionDic;
        /// <summary>
        /// 所有战斗容器的数据
        /// </summary>
        public Dictionary<int, RunTimeConditionActionContainer> allBattleConditionActionDataDic;
        /// <summary>
        /// 依据生成唯一标识分类的字典
        /// </summary>
        public Dictionary<int, AttrDict> dictAllAttrs;
        /// <summary>
        /// 最终属性
        /// </summary>
        public AttrDict final = new AttrDict();

        /// <summary>
        /// Running counters, each pre-incremented before use, so after InitOnGetFromPool the first
        /// value issued is 1.
        /// </summary>
        private int conditionUid;
        private int actionUid;
        private int conditionActionContainerUid;

        /// <summary>
        /// Buff uids queued for enter and exit handling. LSBuffsComponentData appends to these when
        /// a buff is added or asked to leave.
        /// </summary>
        public List<int> ToEnterBuffs;
        public List<int> ToExitBuffs;

        public bool OnBehit;
        public bool OnBeAttackBox;
        public bool OnDead;

        #region Verify

        /// <summary>
        /// Compares each field with other and pushes an error named by path, a dash and the field.
        /// For example, path "P" with a differing actionUid gives "P-actionUid". If other is not
        /// this type, only the base fields are checked.
        /// </summary>
        public override void VerifyOverwrite(string path, EntityComponentData other)
        {
            if (other is LSBattleConditionComponentData)
            {
                LSBattleConditionComponentData buffer = other as LSBattleConditionComponentData;
                if (this.allBattleConditionDic == null) {if (buffer.allBattleConditionDic != null) OverwriteManager.PushErrorOverwrite($"{path}-allBattleConditionDic", "null", "not null");} else {allBattleConditionDic.VerifyOverwrite($"{path}-allBattleConditionDic", buffer.allBattleConditionDic);}
                if (this.allBattleConditionActionDataDic == null) {if (buffer.allBattleConditionActionDataDic != null) OverwriteManager.PushErrorOverwrite($"{path}-allBattleConditionActionDataDic", "null", "not null");} else {allBattleConditionActionDataDic.VerifyOverwrite($"{path}-allBattleConditionActionDataDic", buffer.allBattleConditionActionDataDic);}
                if (this.dictAllAttrs == null) {if (buffer.dictAllAttrs != null) OverwriteManager.PushErrorOverwrite($"{path}-dictAllAttrs", "null", "not null");} else {dictAllAttrs.VerifyOverwrite($"{path}-dictAllAttrs", buffer.dictAllAttrs);}
                // final is also checked for a matching runtime type before its contents are
                // compared.
                if (this.final == null) {if (buffer.final != null) OverwriteManager.PushErrorOverwrite($"{path}-final", "null", "not null");} else { if(this.final.GetType() != buffer.final.GetType()) { OverwriteManager.PushErrorOverwrite($"{path}-final", "type:"+this.final.GetType().ToString(), "type:"+buffer.final.GetType().ToString());} else {final.VerifyOverwrite($"{path}-final", buffer.final);}}
                if (this.conditionUid != buffer.conditionUid) {OverwriteManager.PushErrorOverwrite($"{path}-conditionUid", conditionUid.ToString(), buffer.conditionUid.ToString());}
                if (this.actionUid != buffer.actionUid) {OverwriteManager.PushErrorOverwrite($"{path}-actionUid", actionUid.ToString(), buffer.actionUid.ToString());}
                if (this.conditionActionContainerUid != buffer.conditionActionContainerUid) {OverwriteManager.PushErrorOverwrite($"{path}-conditionActionContainerUid", conditionActionContainerUid.ToString(), buffer.conditionActionContainerUid.ToString());}
                if (this.ToEnterBuffs == null) {if (buffer.ToEnterBuffs != null) OverwriteManager.PushErrorOverwrite($"{path}-ToEnterBuffs", "null", "not null");} else {ToEnterBuffs.VerifyOverwrite($"{path}-ToEnterBuffs", buffer.ToEnterBuffs);}
                if (this.ToExitBuffs == null) {if (buffer.ToExitBuffs != null) OverwriteManager.PushErrorOverwrite($"{path}-ToExitBuffs", "null", "not null");} else {ToExitBuffs.VerifyOverwrite($"{path}-ToExitBuffs", buffer.ToExitBuffs);}
                if (this.OnBehit != buffer.OnBehit) {OverwriteManager.PushErrorOverwrite($"{path}-OnBehit", OnBehit.ToString(), buffer.OnBehit.ToString());}
                if (this.OnBeAttackBox != buffer.OnBeAttackBox) {OverwriteManager.PushErrorOverwrite($"{path}-OnBeAttackBox", OnBeAttackBox.ToString(), buffer.OnBeAttackBox.ToString());}
                if (this.OnDead != buffer.OnDead) {OverwriteManager.PushErrorOverwrite($"{path}-OnDead", OnDead.ToString(), buffer.OnDead.ToString());}
            }
            base.VerifyOverwrite(path, other);
        }

        #endregion

        #region 添加删除条件优先级

        /// <summary>
        /// Two-level index: event type, then conditionUid. Dictionary.Add throws on a uid already
        /// present under that type; conditionUid only grows between pool resets, so new conditions
        /// get new keys.
        /// </summary>
        void AddBattleCondition(RunTimeBattleCondition btCondition)
        {
            if (allBattleConditionDic.ContainsKey(btCondition.conditionParam.conditionEventType))
            {
                allBattleConditionDic[btCondition.conditionParam.conditionEventType].Add(btCondition.conditionUid, btCondition);
            }
            else
            {
                Dictionary<int, RunTimeBattleCondition> dic = new Dictionary<int, RunTimeBattleCondition>();
                dic.Add(btCondition.conditionUid, btCondition);
                allBattleConditionDic.Add(btCondition.conditionParam.conditionEventType, dic);
            }
        }

        public void AddBattleConditionActionData(RunTimeConditionActionContainer data)
        {
            // With fresh counters, take a container whose two cells hold 2 and 1 conditions. It
            // gets uid 1 and its conditions get uids 1, 2 and 3. actionUid rises once per
            // condition, so cell 0's action ends with 2 and cell 1's with 3. A cell with no
            // conditions keeps its old actionUid.
            conditionActionContainerUid++;
            data.param.uid = conditionActionContainerUid;
            for (int i = 0; i < data.cells.Count; i++)
            {
                // Every action and condition points at the same param object, so all of them see
                // the container uid set above.
                data.cells[i].battleActionBT.containerParam = data.param;
                for (int j = 0; j < data.cells[i].battleConditionsRT.Count; j++)
                {
                    conditionUid++;
                    data.cells[i].battleConditionsRT[j].conditionUid = conditionUid;
                    data.cells[i].battleConditionsRT[j].containerParam = data.param;
                    // Runtime trigger state is cleared so a reused condition starts counting from
                    // zero.
                    data.cells[i].battleConditionsRT[j].triggerFrameIndex = 0;
                    data.cells[i].battleConditionsRT[j].curTickResult = false;
                    data.cells[i].battleConditionsRT[j].conditionCheckTimes = 0;//每一个子运行时条件接受次数重置

                    AddBattleCondition(data.cells[i].battleConditionsRT[j]);

                    actionUid++;
                    data.cells[i].battleActionBT.actionUid = actionUid;
                }
            }
            // Dictionary.Add throws if this uid is already a key.
            allBattleConditionActionDataDic.Add(conditionActionContainerUid, data);
        }

        /// <summary>
        /// Expects data.param.uid as set by AddBattleConditionActionData. Each condition is dropped
        /// from its event-type index by its own uid. DoActionEnd is called for the cell's action on
        /// each pass of the inner loop, so once per condition in that cell.
        /// </summary>
        public void RemoveBattleConditionActionData(RunTimeConditionActionContainer data)
        {
            allBattleConditionActionDataDic.Remove(data.param.uid);
            for (int i = 0; i < data.cells.Count; i++)
            {
                for (int j = 0; j < data.cells[i].battleConditionsRT.Count; j++)
                {
                    RemoveAllBattleConditionDic(data.cells[i].battleConditionsRT[j].conditionParam.conditionEventType,
                        data.cells[i].battleConditionsRT[j].conditionUid);
                    allBattleConditionActionDataDic.Remove(data.param.uid);
                    LSBattleActionEventManager.Instance.DoActionEnd(game, data.cells[i].battleActionBT, Parent);
                }
            }
        }

        /// <summary>
        /// A missing event type is ignored, and an emptied inner dictionary is left in place.
        /// </summary>
        void RemoveAllBattleConditionDic(LSBattleConditionDefine conditionType, int uid)
        {
            Dictionary<int, RunTimeBattleCondition> dic;
            if (allBattleConditionDic.TryGetValue(conditionType, out dic))
            {
                dic.Remove(uid);
            }
        }

        #endregion

        #region 运行时条件数据

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="uid">唯一标识</param>
        /// <param name="attrs">增加的属性</param>
        public void AddAttr(int uid,AttrDict attrs)
        {
            // RefreshAttr only adds onto final, so final is cleared first to rebuild the total
            // from scratch. The indexer replaces any set already stored under uid instead of
            // throwing.
            final.Clear();
            dictAllAttrs[uid] = attrs;//这里应该不会更新什么东西
            RefreshAttr();
        }

        /// <summary>
        /// 移除属性
        /// </summary>
        /// <param name="uid">唯一标识</param>
        public void RemoveAttr(int uid)
        {       
            final.Clear();
            // Removing a missing uid changes nothing in the dictionary, but final is still rebuilt
            // and passed on again.
            dictAllAttrs.Remove(uid);
            RefreshAttr();
        }

        /// <summary>
        /// 刷新组件是否增加属性
        /// </summary>
        public void RefreshAttr()
        {
            // Sums every stored set into final; for example, sets A and B give final = A + B. With
            // no sets, final stays as the caller left it. The result goes to the parent's
            // Attribute through ParseConditionActionAttr, so Parent must be set.
            foreach (var value in dictAllAttrs.Values)
            {
                final += value;
            }
            Parent.Attribute.ParseConditionActionAttr(final);
        }
        #endregion


        /// <summary>
        /// Creates the collections before base.Init; every add and remove method here needs them to
        /// be non-null.
        /// </summary>
        public override void Init(LSGame game, LSEntity parent)
        {
            ToEnterBuffs = new List<int>();
            ToExitBuffs = new List<int>();
            allBattleConditionActionDataDic = new Dictionary<int, RunTimeConditionActionContainer>();
            allBattleConditionDic = new Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>>();
            dictAllAttrs = new Dictionary<int, AttrDict>();
            base.Init(game, parent);
        }

        /// <summary>
        /// Resets only the flags and uid counters; the collections are emptied in
        /// ResetOnRecycleByPool.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            OnBehit = false;
            OnBeAttackBox = false;
            OnDead = false;
            conditionUid = 0;
            actionUid = 0;
            conditionActionContainerUid = 0;
        }

        public override void ResetOnRecycleByPool()
        {
            ToEnterBuffs.Clear();
            ToExitBuffs.Clear();
            allBattleConditionActionDataDic.Clear();
            allBattleConditionDic.Clear();
            dictAllAttrs.Clear();
            final.Clear();
        }

        #region Overwrite

        /// <summary>
        /// Copies each field from other. A null source collection nulls this one; otherwise the
        /// local one is created if needed and overwritten in place. The private uid counters are
        /// copied too, so later adds continue the source's numbering. base.Overwrite and
        /// Overwrite_Custom run even when other is a different type.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSBattleConditionComponentData)
            {
                LSBattleConditionComponentData comp = other as LSBattleConditionComponentData;
                if (comp.allBattleConditionDic == null) {this.allBattleConditionDic = null;} else {if (this.allBattleConditionDic == null) this.allBattleConditionDic = new Dictionary<LSBattleConditionDefine, Dictionary<int, RunTimeBattleCondition>>(); this.allBattleConditionDic.Overwrite(comp.allBattleConditionDic);}
                if (comp.allBattleConditionActionDataDic == null) {this.allBattleConditionActionDataDic = null;} else {if (this.allBattleConditionActionDataDic == null) this.allBattleConditionActionDataDic = new Dictionary<int, RunTimeConditionActionContainer>(); this.allBattleConditionActionDataDic.Overwrite(comp.allBattleConditionActionDataDic);}
                if (comp.dictAllAttrs == null) {this.dictAllAttrs = null;} else {if (this.dictAllAttrs == null) this.dictAllAttrs = new Dictionary<int, AttrDict>(); this.dictAllAttrs.Overwrite(comp.dictAllAttrs);}
                if (comp.final == null) {this.final = null;} else {if (this.final == null) this.final = new AttrDict(); this.final.Overwrite(comp.final);}
                this.conditionUid = comp.conditionUid;
                this.actionUid = comp.actionUid;
                this.conditionActionContainerUid = comp.conditionActionContainerUid;
                if (comp.ToEnterBuffs == null) {this.ToEnterBuffs = null;} else {if (this.ToEnterBuffs == null) this.ToEnterBuffs = new List<int>(); this.ToEnterBuffs.Overwrite(comp.ToEnterBuffs);}
                if (comp.ToExitBuffs == null) {this.ToExitBuffs = null;} else {if (this.ToExitBuffs == null) this.ToExitBuffs = new List<int>(); this.ToExitBuffs.Overwrite(comp.ToExitBuffs);}
                this.OnBehit = comp.OnBehit;
                this.OnBeAttackBox = comp.OnBeAttackBox;
                this.OnDead = comp.OnDead;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        #endregion
    }
}
