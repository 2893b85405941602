/*
 * Holds every buff instance on an entity, keyed in m_dictBuffData by a uid from uidIndex and
 * mirrored in m_listBuffData for ordered lookups. Removal has two phases. RemoveBuff and the
 * OnRemove methods flag a buff and queue it in m_listRemove; all except OnRemoveAllBuff also put
 * its uid in the condition component's ToExitBuffs. DoRemoveBuff later drops the queued buffs from
 * both collections. m_listBuffData and m_listRemove are not snapshotted: once Overwrite has copied
 * the dictionary, Overwrite_Custom rebuilds them from it.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Buff组件包含了其上的所有Buff
    /// </summary>
    [Snapshot]
    public class LSBuffsComponentData : EntityComponentData
    {
        /// <summary>
        /// Last uid issued. It is pre-incremented, so the first buff after Init or a recycle gets
        /// uid 1.
        /// </summary>
        int uidIndex;
        public Dictionary<int, LSBuffInstanceData> m_dictBuffData;
        [IgnoreSnapshot]
        public List<LSBuffInstanceData> m_listBuffData;
        [IgnoreSnapshot]
        private List<LSBuffInstanceData> m_listRemove;    //准备执行删除的buff（保障删除过程安全性）
        private List<SBuffAddContext> m_listAdd;     //同一帧的Apply记录，用于确保这些Apply之间不会互相打架


        public Dictionary<int, AttrDict> dictAllBuffAttrs;

        public AttrDict final = new AttrDict();
        /// <summary>
        /// Created with the object and only cleared on recycle, unlike the collections that Init
        /// allocates.
        /// </summary>
        public Dictionary<int, BuffResistInfo> m_BuffResistInfoDict = new Dictionary<int, BuffResistInfo>();

        #region Verify

        /// <summary>
        /// Same per-field check as the other components: a difference in uidIndex under path "P" is
        /// pushed as "P-uidIndex". If other is not this type, only the base fields are checked.
        /// </summary>
        public override void VerifyOverwrite(string path, EntityComponentData other)
        {
            if (other is LSBuffsComponentData)
            {
                LSBuffsComponentData buffer = other as LSBuffsComponentData;
                if (this.uidIndex != buffer.uidIndex) {OverwriteManager.PushErrorOverwrite($"{path}-uidIndex", uidIndex.ToString(), buffer.uidIndex.ToString());}
                if (this.m_dictBuffData == null) {if (buffer.m_dictBuffData != null) OverwriteManager.PushErrorOverwrite($"{path}-m_dictBuffData", "null", "not null");} else {m_dictBuffData.VerifyOverwrite($"{path}-m_dictBuffData", buffer.m_dictBuffData);}
                if (this.m_listBuffData == null) {if (buffer.m_listBuffData != null) OverwriteManager.PushErrorOverwrite($"{path}-m_listBuffData", "null", "not null");} else {m_listBuffData.VerifyOverwrite($"{path}-m_listBuffData", buffer.m_listBuffData);}
                if (this.m_listRemove == null) {if (buffer.m_listRemove != null) OverwriteManager.PushErrorOverwrite($"{path}-m_listRemove", "null", "not null");} else {m_listRemove.VerifyOverwrite($"{path}-m_listRemove", buffer.m_listRemove);}
                if (this.m_listAdd == null) {if (buffer.m_listAdd != null) OverwriteManager.PushErrorOverwrite($"{path}-m_listAdd", "null", "not null");} else {m_listAdd.VerifyOverwrite($"{path}-m_listAdd", buffer.m_listAdd);}
                if (this.dictAllBuffAttrs == null) {if (buffer.dictAllBuffAttrs != null) OverwriteManager.PushErrorOverwrite($"{path}-dictAllBuffAttrs", "null", "not null");} else {dictAllBuffAttrs.VerifyOverwrite($"{path}-dictAllBuffAttrs", buffer.dictAllBuffAttrs);}
                if (this.final == null) {if (buffer.final != null) OverwriteManager.PushErrorOverwrite($"{path}-final", "null", "not null");} else { if(this.final.GetType() != buffer.final.GetType()) { OverwriteManager.PushErrorOverwrite($"{path}-final", "type:"+this.final.GetType().ToString(), "type:"+buffer.final.GetType().ToString());} else {final.VerifyOverwrite($"{path}-final", buffer.final);}}
                if (this.m_BuffResistInfoDict == null) {if (buffer.m_BuffResistInfoDict != null) OverwriteManager.PushErrorOverwrite($"{path}-m_BuffResistInfoDict", "null", "not null");} else {m_BuffResistInfoDict.VerifyOverwrite($"{path}-m_BuffResistInfoDict", buffer.m_BuffResistInfoDict);}
            }
            base.VerifyOverwrite(path, other);
        }

        #endregion

        /// <summary>
        /// ListRemove and ListAdd return the live lists, not copies. Overwrite_Custom reads another
        /// component's pending removals through ListRemove.
        /// </summary>
        public List<LSBuffInstanceData> ListRemove
        {
            get { return m_listRemove; }
        }

        public List<SBuffAddContext> ListAdd
        {
            get { return m_listAdd; }
        }

        /// <summary>
        /// base.Init runs first; then the collections are allocated and uidIndex is zeroed.
        /// </summary>
        public override void Init(LSGame game,LSEntity parent)
        {
            base.Init(game,parent);
            m_dictBuffData = new Dictionary<int, LSBuffInstanceData>();
            m_listBuffData = new List<LSBuffInstanceData>();
            m_listRemove = new List<LSBuffInstanceData>();
            dictAllBuffAttrs = new Dictionary<int, AttrDict>();
            m_listAdd = new List<SBuffAddContext>();
            uidIndex = 0;
        }

        public override void InitOnGetFromPool(object param)
        {
        }

        /// <summary>
        /// Destroys every listed instance before clearing, so a pooled component holds no live
        /// buffs. uidIndex restarts at 0.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            m_dictBuffData.Clear();
            for (int i = 0; i < m_listBuffData.Count; i++)
            {
                LSBuffInstanceData lsBuffInstanceData = m_listBuffData[i];
                lsBuffInstanceData.Destroy();
            }
            m_listBuffData.Clear();
            m_listRemove.Clear();
            dictAllBuffAttrs.Clear();
            m_BuffResistInfoDict.Clear();
            m_listAdd.Clear();
            uidIndex = 0;
        }

        /// <summary>
        /// AddBuffInstance做为ApplyBuff的初步应用，可能后续会发生第二波Step对Buff的增删改操作，所以这里不会马上执行BuffInstance.Init
        /// </summary>
        public void AddBuffInstance(LSBuffInstanceData buffInstance)
        {
            // Logs uidIndex before the increment, so the message shows the previous uid, for
            // example 0 for the first buff.
            LSLog.LogFormat(LSLogTag.LSBuffSystem, "[{0}] frame:{1} AddBuffInstance uidIndex:{2} buffId:{3}",
                Parent.EntityWorld.Tag,
                Parent.EntityWorld.GetFrameIndex(),
                uidIndex,
                buffInstance.buffId);
            uidIndex++;
            buffInstance.nbuffUid = uidIndex;
            // Dictionary.Add throws on a repeated key. uidIndex only grows until a reset, so new
            // instances get unused keys.
            m_dictBuffData.Add(uidIndex, buffInstance);
            m_listBuffData.Add(buffInstance);

            // Requires the parent to have the condition-action component; its ToEnterBuffs
            // receives the uid for later enter handling.
            var scComp = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
            scComp.ToEnterBuffs.Add(buffInstance.nbuffUid);
        }

        //根据BuffId获取所有相同的Buff实例数据
        public List<LSBuffInstanceData> GetBuffByBuffId(int buffId)
        {
            // Builds a new list on each call, empty when nothing matches, in m_listBuffData order.
            // Buffs queued for removal are still included until DoRemoveBuff runs.
            List<LSBuffInstanceData> list = new List<LSBuffInstanceData>();
            for (int i = 0; i < m_listBuffData.Count; i++)
            {
                if (m_listBuffData[i].buffId == buffId)
                    list.Add(m_listBuffData[i]);
            }
            return list;
        }

        //根据BuffType获取所有相同的Buff实例数据
        public List<LSBuffInstanceData> GetBuffByBuffType(int buffType)
        {
            List<LSBuffInstanceData> list = new List<LSBuffInstanceData>();
            for (int i = 0; i < m_listBuffData.Count; i++)
            {
                if (m_listBuffData[i].buffTempData.nBuffType == buffType)
                    list.Add(m_listBuffData[i]);
            }
            return list;
        }

        //根据BuffUid获取唯一的Buff实例数据
        public LSBuffInstanceData GetBuffByBuffUid(int uid)
        {
            // Scans the list rather than the dictionary and returns the first match, or null.
            for (int i = 0; i < m_listBuffData.Count; i++)
            {
                if (m_listBuffData[i].nbuffUid == uid)
                    return m_listBuffData[i];
            }
            return null;
        }

        //根据conditionUid获取绑定的Buff
        public LSBuffInstanceData GetBuffByConditionUid(int uid)
        {
            for (int i = 0; i < m_listBuffData.Count; i++)
            {
                // Matches either the buff's condition-action container or its interval-attribute
                // container by container uid, and returns the first buff with either.
                if (m_listBuffData[i].RTConditionAction != null && m_listBuffData[i].RTConditionAction.param.uid == uid)
                    return m_listBuffData[i];
                if (m_listBuffData[i].RTIntervalAttrConditionAction != null && m_listBuffData[i].RTIntervalAttrConditionAction.param.uid == uid)
                    return m_listBuffData[i];
            }
            return null;
        }

        /// <summary>
        /// 目前不会对Immune也做Instance化，我们只从现有BuffInstance身上检查是否存在免疫Buff
        /// </summary>
        public bool HasImmuneBuff()
        {
            // True when any buff with template data has type IMMUNE or IMMUNE_2. Buffs already
            // queued for removal still count.
            foreach (var pair in m_dictBuffData)
            {
                if (pair.Value.buffTempData != null)
                {
                    if (pair.Value.buffTempData.nBuffType == (int)BuffType.IMMUNE)
                        return true;
                    else if (pair.Value.buffTempData.nBuffType == (int)BuffType.IMMUNE_2)
                        return true;
                }
            }
            return false;
        }
        
        public bool TryGetSameTypeBuff(int buffType, out LSBuffInstanceData buffInstance)
        {
            buffInstance = null;
            foreach (var pair in m_dictBuffData)
            {
                // Skips buffs marked Destorying and returns the first match in dictionary
                // enumeration order.
                if (pair.Value.buffTempData != null && pair.Value.buffTempData.nBuffType == buffType && !pair.Value.Destorying)
                {
                    buffInstance = pair.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 发起移除Buff请求（过一帧后才会真正移除）
        /// </summary>
        public void RemoveBuff(LSBuffInstanceData buff)
        {
            //可能会根据Buff类型分条件预先执行，但不是本阶段，不要在这里做真正的Destroy逻辑(要留出过渡时间段用于死代码永久副作用的计算)
            buff.ToExit = true;
            // The buff stays in both collections and is not destroyed here. It is only flagged and
            // queued in ToExitBuffs and m_listRemove.
            var scComp = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
            scComp.ToExitBuffs.Add(buff.nbuffUid);
            m_listRemove.Add(buff);    //到execute时才会执行真正的Buff移除逻辑（Destroy）
        }

        public void OnRemoveBuffByUID(int uid)
        {
            LSBuffInstanceData buff;
            // A missing uid leaves buff null and nothing happens, and a buff already destorying is
            // skipped. Unlike RemoveBuff, Destroy runs at once, while removal from the collections
            // still waits for DoRemoveBuff.
            m_dictBuffData.TryGetValue(uid, out buff);
            if (buff != null && !buff.destorying)
            {
                //若数据层已经移除了但是表现层还在播放动画，则这里不进行Destroy
                buff.Destroy();
                buff.ToExit = true;
                var scComp = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
                scComp.ToExitBuffs.Add(buff.nbuffUid);
                m_listRemove.Add(buff);    //到execute时才会执行真正的Buff移除逻辑（Destroy）

            }
        }

        public void OnRemoveBuffByBuffID(int buffid)
        {
            // OnRemoveBuffByUID leaves the entries in m_dictBuffData; they are removed later in
            // DoRemoveBuff.
            foreach (var pair in m_dictBuffData)
            {
                if (pair.Value.buffId == buffid)
                    OnRemoveBuffByUID(pair.Key);
            }
        }

        public void RemoveAllBuffExceptNotTime()
        {
            foreach (var pair in m_dictBuffData)
            {
                // Buffs with bPermanent set are kept; all others go through OnRemoveBuffByUID.
                if (!pair.Value.bPermanent)
                    OnRemoveBuffByUID(pair.Key);
            }
        }

        public void RemoveAllBuffExceptKeepOnDead()
        {
            foreach (var pair in m_dictBuffData)
            {
                // A buff survives when its template sets keepOnDead. It also survives when it sets
                // keepOnSwitchHero, the parent is a character and more than one teammate is alive:
                // two alive keeps it, while one alive removes it unless keepOnDead is set. Buffs
                // without template data are removed.
                bool keepOnDead = false;
                if (pair.Value != null && pair.Value.buffTempData != null)
                {
                    keepOnDead = pair.Value.buffTempData.keepOnDead;
                    if (pair.Value.buffTempData.keepOnSwitchHero && Parent.IsCharacter)
                    {
                        //这里要判断，如果玩家还有换人的话，这种buff也不能删除(队伍有两个人存活)
                        if (Parent.EntityWorld.PlayerTeamManager.GetPlayerTeamAliveCount(Parent.PlayerGUID) > 1)
                        {
                            keepOnDead = true;
                        }
                    }

                }
                if (!keepOnDead)
                    OnRemoveBuffByUID(pair.Key);
            }
        }

        public void OnRemoveAllBuff()
        {
            // Destroys and queues every buff with bForceRemove set; unlike OnRemoveBuffByUID, it
            // adds nothing to ToExitBuffs. dictAllBuffAttrs is emptied at once.
            foreach (var pair in m_dictBuffData)
            {
                pair.Value.Destroy();
                pair.Value.bForceRemove = true;
                m_listRemove.Add(pair.Value);    //到execute时才会执行真正的Buff移除逻辑（Destroy）
            }

            dictAllBuffAttrs.Clear();
        }

        /// <summary>
        /// Execute步骤执行Buff最终移除逻辑
        /// </summary>
        public void DoRemoveBuff()
        {
            // Drops each queued buff from both collections by uid, ignoring uids already gone,
            // then empties the queue. The UI refresh runs only when something was queued.
            bool flag = false;
            for (int i = 0; i < m_listRemove.Count; i++)
            {
                flag = true;
                RemoveToInsDict(m_listRemove[i].nbuffUid);
            }
            m_listRemove.Clear();
            if (flag)
            {
                RefreshBuffUI();
            }
        }

        private void RemoveToInsDict(int uid)
        {
            if (m_dictBuffData.ContainsKey(uid))
            {
                // List.Remove is given the same instance found in the dictionary, which keeps the
                // list and the dictionary in step.
                m_listBuffData.Remove(m_dictBuffData[uid]);
                m_dictBuffData.Remove(uid);
            }
        }

        private void RefreshBuffUI()
        {
            // The loop breaks after its first entry, so CheckUIShow runs for at most one buff, the
            // first in enumeration order, and not at all when no buffs remain.
            foreach (var pair in m_dictBuffData)
            {
                Parent.BuffSystem.m_buffUiSystem.CheckUIShow(pair.Value);
                break;
            }
        }

        public override void Overwrite_Custom(EntityComponentData other)
        {
            base.Overwrite_Custom(other);
            LSBuffsComponentData comp = other as LSBuffsComponentData;
            if (comp != null)
            {
                // m_listBuffData is rebuilt from the dictionary that Overwrite just copied.
                // Instances in the old list but absent from the new dictionary are destroyed. For
                // example, an old list {A, B} and a dictionary {A, C} give the list {A, C} and
                // destroy B.
                List<LSBuffInstanceData> oldList = new List<LSBuffInstanceData>(m_listBuffData);
                m_listBuffData.Clear();
                foreach (var pair in m_dictBuffData)
                {
                    m_listBuffData.Add(pair.Value);
                    if (oldList.Contains(pair.Value))
                    {
                        oldList.Remove(pair.Value);
                    }
                }
                foreach (var old in oldList)
                {
                    old.Destroy();
                }
                oldList.Clear();

                // Pending removals are remapped by uid to this component's own instances, so
                // m_listRemove never holds the other component's objects. A uid with no local buff
                // is logged as an error and dropped.
                m_listRemove.Clear();
                foreach (var v in comp.ListRemove)
                {
                    LSBuffInstanceData val;
                    if (m_dictBuffData.TryGetValue(v.nbuffUid, out val))
                    {
                        m_listRemove.Add(val);
                    }
                    else
                    {
                        LSLog.LogErrorFormat("LSBuffsComponentData Overwrite_Custom 未找到:{0}", v.nbuffUid);
                    }
                }
            }
        }

        #region Overwrite

        /// <summary>
        /// Copies uidIndex and the snapshotted collections. A null source collection nulls the
        /// local one; otherwise the local one is reused or created and overwritten in place.
        /// base.Overwrite and then Overwrite_Custom follow, and Overwrite_Custom rebuilds the list
        /// fields from the copied m_dictBuffData.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSBuffsComponentData)
            {
                LSBuffsComponentData comp = other as LSBuffsComponentData;
                this.uidIndex = comp.uidIndex;
                if (comp.m_dictBuffData == null) {this.m_dictBuffData = null;} else {if (this.m_dictBuffData == null) this.m_dictBuffData = new Dictionary<int, LSBuffInstanceData>(); this.m_dictBuffData.Overwrite(comp.m_dictBuffData);}
                if (comp.m_listAdd == null) {this.m_listAdd = null;} else {if (this.m_listAdd == null) this.m_listAdd = new List<SBuffAddContext>(); this.m_listAdd.Overwrite(comp.m_listAdd);}
                if (comp.dictAllBuffAttrs == null) {this.dictAllBuffAttrs = null;} else {if (this.dictAllBuffAttrs == null) this.dictAllBuffAttrs = new Dictionary<int, AttrDict>(); this.dictAllBuffAttrs.Overwrite(comp.dictAllBuffAttrs);}
                if (comp.final == null) {this.final = null;} else {if (this.final == null) this.final = new AttrDict(); this.final.Overwrite(comp.final);}
                if (comp.m_BuffResistInfoDict == null) {this.m_BuffResistInfoDict = null;} else {if (this.m_BuffResistInfoDict == null) this.m_BuffResistInfoDict = new Dictionary<int, BuffResistInfo>(); this.m_BuffResistInfoDict.Overwrite(comp.m_BuffResistInfoDict);}
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        #endregion
    }
}
