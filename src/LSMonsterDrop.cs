/*
 * Spawns item drops as an entity's HP changes. AttachToWorld loads the drop table for the parent's
 * template, zeroes each unit's drop counter and subscribes to HurtOrRecover. Each HP change
 * becomes percentages that CheckDropItem tests against the units' stage rules. A unit that passes
 * makes DropItem build items with weighted ids and random positions and broadcast them as one
 * DropItem message. lastLossHpPer carries the lost-HP percent between calls, and Overwrite copies
 * all state for snapshots.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSMonsterDrop : LSLogicComponent
    {
        GameData.BuddyDropInfo buddyDropInfo;
        private GameData.CCRandom random;
        /// <summary>
        /// Lost-HP percent seen at the previous HP change; CheckDropItem counts the thresholds
        /// crossed since this value.
        /// </summary>
        private int lastLossHpPer;
        private int allCount;

        public override void InitOnGetFromPool(object param)
        {
            
        }

        public override void ResetOnRecycleByPool()
        {
            
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();
            GetDropData();
            RegisterMsg<GameData.HPChangeParam, bool>((int)DgMsgID.HurtOrRecover, OnHurtOrRecover);
        }

        /// <summary>
        /// 获取掉落表数据
        /// </summary>
        void GetDropData()
        {
            lastLossHpPer = 0;
            random = new CCRandom();

            buddyDropInfo = DataLayer.Instance.buddyDropData.GetBuddyDropInfo(Parent.TemplateID);
            if (buddyDropInfo != null && buddyDropInfo.BuddyDropUnitDict != null)  //初始化掉落几率值缓存
            {
                foreach (var pair in buddyDropInfo.BuddyDropUnitDict)
                {
                    pair.Value.dropedCount = 0;
                }
            }
        }
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
        }

        /// <summary>
        /// 伤害或回血后检验一下是否要掉落
        /// </summary>
        private void OnHurtOrRecover(GameData.HPChangeParam changeParam, bool isBoss)
        {
            long totalHp = Parent.Attribute.GetAttr(GameData.AttrID.HP_BASIC);
            long curHp = changeParam.nCurHp;
            // Both values truncate: with totalHp 1000 and curHp 755, curHpPer is 75 and
            // reduceHpPer is 24.
            int curHpPer = (int)((float)curHp * 100 / totalHp);
            int reduceHpPer = (int)((float)(totalHp - curHp) * 100 / totalHp);
            // Healing makes perSpan negative, which yields no drops and lowers lastLossHpPer, so
            // losing the same HP again crosses the same thresholds again.
            var perSpan = reduceHpPer - lastLossHpPer;
            CheckDropItem(curHpPer, perSpan);
            lastLossHpPer = reduceHpPer;
        }

        /// <summary>
        /// 检查是否满足掉落条件
        /// </summary>
        private void CheckDropItem(int curHpPer, int reduceHpPer)
        {
            if (buddyDropInfo == null) return;
            // A drop enters the main world and counts on the table's rules, so the predicted
            // world's copy drops nothing, as it reports no hit to the net either.
            if (Parent.EntityWorld.IsPredictWorld()) return;
            
            foreach (var pair in buddyDropInfo.BuddyDropUnitDict)  //遍历掉落数据
            {
                // A times value of zero or less means the unit has no limit.
                if (pair.Value.times > 0 && pair.Value.dropedCount >= pair.Value.times)
                {
                    continue;
                }
                switch (pair.Value.stageKey)
                {
                    case (int)BuddyDropStageType.HurtHp:  //受伤比例达到xx%
                        // Here reduceHpPer is the span since the last call: at stage value 10,
                        // going from 25% lost to 38% gives 38/10 - 25/10 = 3 - 2 = 1, while
                        // healing from 38% to 20% gives 2 - 3 = -1.
                        int count = (lastLossHpPer + reduceHpPer) / pair.Value.stageValue - lastLossHpPer / pair.Value.stageValue;  //每损失xx%hp 产出一次暴出
                        if (count > 0)
                        {
                            // With a stage value of 10, going from 0% to 25% lost gives 2 drops. The
                            // count can exceed the times limit because it is checked only before
                            // the step.
                            pair.Value.dropedCount += count; //记录已经掉落次数
                            // The crossing count is passed as the ratio, so two crossings double
                            // the rolled item count.
                            DropItem(pair.Value,count);
                        }
                        break;
                    case (int)BuddyDropStageType.RemainHp: //剩余血量比例达到xx%
                            // This fires on every HP change while the remaining percent is at or
                            // below the stage value, until the times limit stops it.
                            if (curHpPer <= pair.Value.stageValue)
                            {
                                pair.Value.dropedCount ++; //记录已经掉落次数
                            float ratio = GetComboDropRatio();
                                DropItem(pair.Value,ratio);
                            }
                            break;
                }
            }


        }

        float GetComboDropRatio()
        {
            int comboCount = this.Parent.EntityWorld.MatchFightRecord.GetCurComboCount();
            float ratio = DataLayer.Instance.gameConfigData.GetExpDropRatio(comboCount);
            return ratio;

        }
        private LSVector GetRangePosition(GameData.BuddyDropUnit unit)  //获取掉落位置
        {
            LSVector pos = LSVector.Zero;
            // The cast binds before the multiplication, so a range bound of 1.5 becomes 1 and then
            // 10.
            pos.x = random.NextInt((int) unit.rangeMin.x*10, (int) unit.rangeMax.x*10);
            pos.y = random.NextInt((int)unit.rangeMin.y * 10, (int)unit.rangeMax.y * 10);
            pos.z = random.NextInt((int)unit.rangeMin.z * 10, (int)unit.rangeMax.z * 10);

            return pos * 10000L * 0.1f;
        }

        private void DropItem(GameData.BuddyDropUnit unit,float ratio = 1)
        {
            // The product is truncated: a roll of 3 with ratio 1.5 gives 4 items, and a product
            // below 1 gives none.
            int count = (int)(random.NextInt(unit.countMin,unit.countMax)*ratio);
            List<DropItemData> items = new List<DropItemData>();
            for (int i = 0; i < count; i++)
            {
                allCount++;  //每个物品表ID出现一次 自增一个id
                int itemTempID = GetDropItemId(unit);
                DropItemData itemData = new DropItemData();
                itemData.dropPos = GetRangePosition(unit);
                itemData.item = new protocol.DropItem();
                itemData.item.template_id = itemTempID;
                itemData.item.count = 1;
                // For template 5001 with allCount 7 the pid is 500107.
                itemData.item.pid = itemTempID * 100 + allCount;
                items.Add(itemData);
            }

            this.Broadcast(DgMsgID.DropItem,items);

        }

        private int GetDropItemId(GameData.BuddyDropUnit unit)
        {
            // Weighted pick: with weights A 30 and B 70 and probability 100, a roll of 45 passes
            // A's running total of 30 and stops at B's total of 100.
            int pro = Parent.EntityWorld.GameRandom.Range(1, unit.probability);
            int startPro = 0;
            foreach (var dropItem in unit.dropItems)
            {
                startPro += dropItem.Value;
                if (pro <= startPro)
                    return dropItem.Key;
            }
            return 0;
        }
        
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSMonsterDrop)
            {
                LSMonsterDrop source = (other as LSMonsterDrop);
            // The table info and random generator are overwritten into this instance's own
            // objects, created when missing, instead of taking the source's references; a null
            // source clears them.
            if(source.buddyDropInfo==null){buddyDropInfo=null;}
            else{if (buddyDropInfo == null) buddyDropInfo = new GameData.BuddyDropInfo();buddyDropInfo.Overwrite(source.buddyDropInfo);}
            if(source.random==null){random=null;}
            else{if (random == null) random = new GameData.CCRandom();random.Overwrite(source.random);}
            lastLossHpPer = source.lastLossHpPer;
            allCount = source.allCount;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
