/*
 * Keeps two per-frame queues of pending hits that the owning entity deals to other entities:
 * repeated hits that land every nHurtInterval frames until nMaxHit is reached, and single hits
 * held back by a frame delay. AddToHurtList and AddToHitDelayList take entries from the two pools
 * created in Init and append them to the queues. Each logic frame, Update runs UpdateMulDamage and
 * then UpdateDelayMulDamage, and every hit that is due is passed to the collision manager.
 * Finished entries are first collected in separate to-remove lists and are taken out of the queues
 * only after each loop ends. OverrideData and Overwrite copy queue state from another instance. A
 * successful skill defence drops the repeated hits that belong to that skill.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;
namespace BattleLogic
{
    /// <summary>
    /// 范围内 时间重复计数伤害
    /// </summary>
    [Snapshot]
    public partial class LSMulDamageComp : LSLogicComponent
    {
        /// <summary>
        /// 计时伤害池
        /// </summary>
        private LSHitCountInterPool m_poolCountInter = null;
        /// <summary>
        /// 计时伤害池
        /// </summary>
        private LSHitDelayInterPool m_poolHitDelayInter = null;
        /// <summary>
        /// 计时伤害列表
        /// </summary>
        private List<LSHitCountInter> m_listCountInter = new List<LSHitCountInter>();
        /// <summary>
        /// 计时伤害列表
        /// </summary>
        private List<LSHitDelayInter> m_listCounHitDelaytInter = new List<LSHitDelayInter>();
        /// <summary>
        /// 需要移出的计时伤害列表
        /// </summary>
        private List<LSHitCountInter> m_listToRemoveCountInter = new List<LSHitCountInter>();
        /// <summary>
        /// 需要移出的计时伤害列表
        /// </summary>
        private List<LSHitDelayInter> m_listToRemoveCounHitDelaytInter = new List<LSHitDelayInter>();

        /// <summary>
        /// Rebuilds both queues from another instance's state. Current entries are cleared and
        /// dropped first. Each source entry whose target is found in this world by BuddyID then
        /// gets a fresh pooled entry holding the local entity and the copied data. Source entries
        /// whose target is not found are skipped, so the copy can hold fewer entries than the
        /// source.
        /// </summary>
        public void OverrideData(LSMulDamageComp data)
        {
            for (int i = 0; i < m_listCountInter.Count; i++)
            {
                m_listCountInter[i].Clear();
            }
            m_listCountInter.Clear();
            
            for (int i = 0; i < m_listCounHitDelaytInter.Count; i++)
            {
                m_listCounHitDelaytInter[i].Clear();
            }
            m_listCounHitDelaytInter.Clear();

            if (data.m_listCountInter.Count > 0)
            {
                for (int i = 0; i < data.m_listCountInter.Count; i++)
                {
                    // The target is looked up by BuddyID so that the copy refers to this world's
                    // entity object and not to the entity object of the source instance.
                    var entity = Parent.EntityWorld.EntityManager.GetEntityByBuddyid(data.m_listCountInter[i].entity.BuddyID);
                    if (entity == null)
                        continue;
                    
                    var hitInter = m_poolCountInter.GetUnUseCountInter();
                    hitInter.entity = entity;
                    hitInter.OverrideData(data.m_listCountInter[i]);
                    m_listCountInter.Add(hitInter);
                }
            }

            if (data.m_listCounHitDelaytInter.Count > 0)
            {
                for (int i = 0; i < data.m_listCounHitDelaytInter.Count; i++)
                {
                    var entity = Parent.EntityWorld.EntityManager.GetEntityByBuddyid(data.m_listCounHitDelaytInter[i].entity.BuddyID);
                    if (entity == null)
                        continue;

                    var hitInter = m_poolHitDelayInter.GetUnUseCountInter();
                    hitInter.entity = entity;
                    hitInter.OverrideData(data.m_listCounHitDelaytInter[i]);
                    m_listCounHitDelaytInter.Add(hitInter);
                }
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init(LSGame game,object obj)
        {
            base.Init(game, obj);
            // The pools exist only after Init, and AddToHurtList, AddToHitDelayList and
            // OverrideData all draw their entries from them.
            m_poolCountInter = new LSHitCountInterPool();
            m_poolHitDelayInter = new LSHitDelayInterPool();
            // On a successful defence check message, OnDefendSkillSuccess removes the queued
            // repeated hits of the same skill.
            RegisterMsg<LSEntity,LSDamageData>(ENTITY_MSG.ENTTIY_MSG_DAMAGESKILL_CHECKSUCC, OnDefendSkillSuccess);
        }



        /// <summary>
        /// 从池中拿出来的时候进行初始化
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {

        }
        /// <summary>
        /// 注销
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            // Empties the pools and queues but keeps the objects themselves, unlike Destroy, which
            // also sets them to null.
            if (m_poolCountInter != null)
            {
                m_poolCountInter.ClearAll();
            }
            if (m_poolHitDelayInter != null)
            {
                m_poolHitDelayInter.ClearAll();
            }
            if (m_listCountInter != null)
            {
                m_listCountInter.Clear();
            }
            if (m_listCounHitDelaytInter != null)
            {
                m_listCounHitDelaytInter.Clear();
            }
            if (m_listToRemoveCountInter != null)
            {
                m_listToRemoveCountInter.Clear();
            }
            if (m_listToRemoveCounHitDelaytInter != null)
            {
                m_listToRemoveCounHitDelaytInter.Clear();
            }
        }
        /// <summary>
        /// 所有组件构造完成 加入游戏世界中
        /// </summary>
        public override void AttachToWorld()
        {

        }
        /// <summary>
        /// 所有组件构造完成后 脱离游戏世界 初始化
        /// </summary>
        public override void DetachFromWorld()
        {

        }
        /// <summary>
        /// Clears and nulls every pool and list. Afterwards the null checks in the two update
        /// methods make them return at once.
        /// </summary>
        public override void Destroy()
        {
            if (m_poolCountInter != null)
            {
                m_poolCountInter.ClearAll();
                m_poolCountInter = null;
            }
            if (m_poolHitDelayInter != null)
            {
                m_poolHitDelayInter.ClearAll();
                m_poolHitDelayInter = null;
            }
            if (m_listCountInter != null)
            {
                m_listCountInter.Clear();
                m_listCountInter = null;
            }
            if (m_listCounHitDelaytInter != null)
            {
                m_listCounHitDelaytInter.Clear();
                m_listCounHitDelaytInter = null;
            }
            if (m_listToRemoveCountInter != null)
            {
                m_listToRemoveCountInter.Clear();
                m_listToRemoveCountInter = null;
            }
            if (m_listToRemoveCounHitDelaytInter != null)
            {
                m_listToRemoveCounHitDelaytInter.Clear();
                m_listToRemoveCounHitDelaytInter = null;
            }
        }

        /// <summary>
        /// 逻辑帧的Update
        /// </summary>
        public override void Update()
        {
            // Repeated hits are handled before delayed hits within the same frame.
            UpdateMulDamage();
            UpdateDelayMulDamage();
        }
        /// <summary>
        /// 后面LogicUpdate
        /// </summary>
        private void UpdateMulDamage()
        {
            
            
            LSHitCountInter cur = null;
            if (m_listCountInter == null)
                return;
            for (int i = 0; i < m_listCountInter.Count; i++)
            {
                cur = m_listCountInter[i];
                //做伤害之前先判断容错性。持有自身非法排除
                if (Parent.Destorying || cur.entity == null || cur.entity.Destorying || cur.nHitCount >= cur.nMaxHit)
                {
                    // An entry is finished when the owner is being destroyed, the target is gone
                    // or being destroyed, or the hit count has reached nMaxHit. With bAutoClear
                    // set, removal waits one more full interval after the last hit and also takes
                    // the owner off the target's hurt list. Without it, the entry is dropped at
                    // once.
                    if (cur.sDamageData.bAutoClear)
                    {
                        // Example: with an interval of 10 and the last hit at frame 120, the entry
                        // stays until frame 130 and is released then.
                        if (Parent.EntityWorld.GetFrameIndex() - cur.nIntervalFrame >= cur.nHurtInterval)
                        {
                            // Setting bUse to false marks the pooled entry as free for
                            // GetUnUseCountInter to hand out again.
                            cur.bUse = false;
                            m_listToRemoveCountInter.Add(cur);
                            if (cur.entity != null)
                                cur.entity.EntityHurtList.RemoveEntityFormHurtList(Parent);
                        }
                    }
                    else
                    {
                        cur.bUse = false;
                        m_listToRemoveCountInter.Add(cur);
                    }

                    continue;
                }
                //还未到次数
                if (Parent.EntityWorld.GetFrameIndex() - cur.nIntervalFrame < cur.nHurtInterval)
                {
                    // Less than one interval has passed since the last hit, for example interval
                    // 10, last hit at frame 100 and current frame 105.
                    continue;
                }
                // Example: nMaxHit 3, interval 10, queued at frame 100 with count 1. At frame 110
                // the count becomes 2 and a hit lands, and at frame 120 it becomes 3 and another
                // hit lands. On the next frame the entry takes the finished path.
                cur.nHitCount++;
                cur.nIntervalFrame = Parent.EntityWorld.GetFrameIndex();
                //当前次数从1开始 物理表现表中0的位置就是1.0这个position 所以通过当前次数查找物理Dic的时候要注意
                cur.sDamageData.nHitAddCount = cur.nHitCount;
                // nCurIndex is zero-based, so the second hit (count 2) reads
                // PhysEffectDamageIndex[1].
                cur.sDamageData.nCurIndex = cur.nHitCount-1;
                
                // 一次攻击表现，多次攻击次数表现数组
                if (cur.sDamageData.PhysEffectDamageIndex != null && cur.sDamageData.PhysEffectDamageIndex.Count > 0 && cur.sDamageData.nMultipleAttack == 0)
                {
                    // Falls back to the first index when the hit number runs past the array, for
                    // example a third hit when only two indices are listed.
                    int nPhyIndex = cur.sDamageData.PhysEffectDamageIndex[0];

                    // 如果当前命中索引值，在多次攻击物理表现数组内，则表现中此次索引号数值
                    if (cur.sDamageData.nCurIndex >= 0 && cur.sDamageData.nCurIndex < cur.sDamageData.PhysEffectDamageIndex.Count)
                    {
                        nPhyIndex = cur.sDamageData.PhysEffectDamageIndex[cur.sDamageData.nCurIndex];
                    }

                    //更新伤害的顿帧 震动 受击表现数据 但是在LSMulDamageComp里面不支持单独的死亡效果
                    if (cur.sDamageData.dict_sPhysData != null && cur.sDamageData.dict_sPhysData.ContainsKey(nPhyIndex))
                    {
                        // Replaces the hit's physical reaction data only when the dictionary holds
                        // that index. Otherwise the previous sPhysData is kept.
                        cur.sDamageData.sPhysData = cur.sDamageData.dict_sPhysData[nPhyIndex];
                    }
                }

                // The damage data is passed by ref, so any change the collision manager makes
                // stays in the entry for later hits.
                Parent.EntityWorld.CollisionManager.DoDamagerOnCount(cur.entity, Parent, ref cur.sDamageData);
            }
            // Removal runs after the loop so that indices of the list being iterated do not shift
            // mid-loop.
            for (int i = 0; i < m_listToRemoveCountInter.Count; i++)
            {
                m_listCountInter.Remove(m_listToRemoveCountInter[i]);
            }
            m_listToRemoveCountInter.Clear();
        }
        /// <summary>
        /// 延迟伤害
        /// </summary>
        private void UpdateDelayMulDamage()
        {
            LSHitDelayInter cur = null;
            if (m_listCounHitDelaytInter == null)
                return;
            for (int i = 0; i < m_listCounHitDelaytInter.Count; i++)
            {
                cur = m_listCounHitDelaytInter[i];
                // nHurtDelayTime holds the frame on which the entry was queued, so the hit becomes
                // due nHitDelayFrame frames later. For example, queued at frame 200 with a delay
                // of 15, it is due from frame 215.
                if (Parent.EntityWorld.GetFrameIndex() - cur.nHurtDelayTime >= cur.sDamageData.nHitDelayFrame)
                {
                    // If the owner is being destroyed, the pending hit is discarded without
                    // dealing damage.
                    if (Parent.Destorying)
                    {
                        cur.bUse = false;
                        m_listToRemoveCounHitDelaytInter.Add(cur);
                        continue;
                    }
                    // AddToHitDelayList sets both timestamps to the same frame, so the hit fires
                    // once the delay and nHurtInterval have both elapsed, that is, after the
                    // larger of the two.
                    if (Parent.EntityWorld.GetFrameIndex() - cur.nIntervalTime >= cur.nHurtInterval)
                    {
                        // Each delayed entry deals damage once and is then released.
                        Parent.EntityWorld.CollisionManager.DoHitDelayDamager(cur.entity, Parent, ref cur.sDamageData);
                        cur.bUse = false;
                        m_listToRemoveCounHitDelaytInter.Add(cur);
                    }
                    
                }
            }
            for (int i = 0; i < m_listToRemoveCounHitDelaytInter.Count; i++)
            {
                m_listCounHitDelaytInter.Remove(m_listToRemoveCounHitDelaytInter[i]);
            }
            m_listToRemoveCounHitDelaytInter.Clear();
        }

        /// <summary>
        /// LogicUpdpate后面的LateUpdate
        /// </summary>
        public override void LateUpdate()
        {
        }
        /// <summary>
        /// 移除伤害列表
        /// </summary>
        public void RemoveCountInters()
        {
            // Drops every entry of both queues at once and marks each one free for its pool. No
            // pending hit is dealt and the targets' hurt lists are left untouched.
            for (int i = 0; i < m_listCountInter.Count; i++)
            {
                m_listCountInter[i].bUse = false;
            }
            m_listCountInter.Clear();
            for (int i = 0; i < m_listCounHitDelaytInter.Count; i++)
            {
                m_listCounHitDelaytInter[i].bUse = false;
            }
            m_listCounHitDelaytInter.Clear();
        }
		
        /// <summary>
        /// Removes each repeated-hit entry whose skill ID matches the defended skill. The i-- step
        /// keeps the loop from skipping the element that shifts into the removed slot. Delayed hits
        /// are not affected.
        /// </summary>
        public void OnDefendSkillSuccess(LSEntity entity, LSDamageData sDamageData)
        {
            for (int i = 0; i < m_listCountInter.Count; i++)
            {
                var inter = m_listCountInter[i];
                if (inter.sDamageData.nSkillID == sDamageData.nSkillID)
                {
                    m_listCountInter.Remove(inter);
                    i--;
                }

            }
        }
        /// <summary>
        /// 加入计数伤害列表
        /// </summary>
        public void AddToHurtList(LSEntity entity, ref LSDamageData sDamageData)
        {
            // The count starts at 1 and the interval clock at the current frame. So the first hit
            // from this queue lands nHurtInterval frames later, and with HitMaxCount 3 at most two
            // more hits follow.
            LSHitCountInter cur = m_poolCountInter.GetUnUseCountInter();
            cur.nHitCount = 1;
            cur.nMaxHit = sDamageData.HitMaxCount;
            cur.nHurtInterval = sDamageData.nHurtInterval;
            cur.nIntervalFrame = Parent.EntityWorld.GetFrameIndex();
            cur.entity = entity;
            cur.sDamageData = sDamageData;
            //确认一些特效到底是不是多段攻击
            PredictLogManager.GetInstance().AddData(game, entity, " MulDamageComp AddToHurtList");
            m_listCountInter.Add(cur);
        }
        /// <summary>
        /// 加入延迟伤害列表
        /// </summary>
        public virtual void AddToHitDelayList(LSEntity entity, ref LSDamageData sDamageData)
        {
            // The delay clock and the interval clock both start at the frame of queueing;
            // UpdateDelayMulDamage measures both from there.
            LSHitDelayInter cur = m_poolHitDelayInter.GetUnUseCountInter();
            cur.entity = entity;
            cur.nIntervalTime = Parent.EntityWorld.GetFrameIndex();
            cur.nHurtInterval = sDamageData.nHurtInterval;
            cur.nHurtDelayTime = Parent.EntityWorld.GetFrameIndex();
            cur.sDamageData = sDamageData;
            m_listCounHitDelaytInter.Add(cur);
        }

        public override void Overwrite(LSComponent other)
        {
            // Returns at once when LSBase.HasOverwrite reports this instance, before any field is
            // copied.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSMulDamageComp)
            {
                var otherT = other as LSMulDamageComp;
                // Each field mirrors the source. If the source field is null, this one becomes
                // null; otherwise the existing object is reused, or created if missing, and then
                // filled from the source.
                if (otherT.m_poolCountInter == null) { this.m_poolCountInter = null; } else { if (this.m_poolCountInter == null)this.m_poolCountInter = new LSHitCountInterPool(); this.m_poolCountInter.Overwrite(otherT.m_poolCountInter);}
                if (otherT.m_poolHitDelayInter == null) { this.m_poolHitDelayInter = null; } else { if (this.m_poolHitDelayInter == null)this.m_poolHitDelayInter = new LSHitDelayInterPool(); this.m_poolHitDelayInter.Overwrite(otherT.m_poolHitDelayInter);}
                if (otherT.m_listCountInter == null) { this.m_listCountInter = null; } else { if (this.m_listCountInter == null)this.m_listCountInter = new System.Collections.Generic.List<BattleLogic.LSHitCountInter>(); BattleLogicExtension.Overwrite(this.m_listCountInter, otherT.m_listCountInter);}
                if (otherT.m_listCounHitDelaytInter == null) { this.m_listCounHitDelaytInter = null; } else { if (this.m_listCounHitDelaytInter == null)this.m_listCounHitDelaytInter = new System.Collections.Generic.List<BattleLogic.LSHitDelayInter>(); BattleLogicExtension.Overwrite(this.m_listCounHitDelaytInter, otherT.m_listCounHitDelaytInter);}
                if (otherT.m_listToRemoveCountInter == null) { this.m_listToRemoveCountInter = null; } else { if (this.m_listToRemoveCountInter == null)this.m_listToRemoveCountInter = new System.Collections.Generic.List<BattleLogic.LSHitCountInter>(); BattleLogicExtension.Overwrite(this.m_listToRemoveCountInter, otherT.m_listToRemoveCountInter);}
                if (otherT.m_listToRemoveCounHitDelaytInter == null) { this.m_listToRemoveCounHitDelaytInter = null; } else { if (this.m_listToRemoveCounHitDelaytInter == null)this.m_listToRemoveCounHitDelaytInter = new System.Collections.Generic.List<BattleLogic.LSHitDelayInter>(); BattleLogicExtension.Overwrite(this.m_listToRemoveCounHitDelaytInter, otherT.m_listToRemoveCounHitDelaytInter);}
            }
            // The base fields and the partial Overwrite_Custom hook run after this class's own
            // fields, and they also run when the source is of another type.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        partial void Overwrite_Custom(LSComponent other);
    }
}
