/*
 * Condition checks that decide whether a battle condition fires. Each subclass overrides Check,
 * which reads the entity's HP, its buffs or the world frame index together with the runtime
 * condition data, and returns true to fire. The base Check returns false, so a type without an
 * override never fires. IntervalTime is the only check that writes back, storing the frame of its
 * last trigger in conditionRunTime.
 */
namespace GameData
{
    public class BattleConditionEvent
    {
        public LSBattleConditionDefine conditionEventType;

        public virtual bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            return false;
        }
    }

    /// <summary>
    /// （参数1：血量百分比） 当生命降到至参数以下触发
    /// </summary>
    public class BattleCondition_HpLess : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            // Returns false as soon as conditionCheckTimes is above 0.
            if (conditionRunTime.conditionCheckTimes > 0)
                return false;

            int needHpRatio = conditionRunTime.conditionParam.intParam1;

            long nCurHP = entity.Attribute.GetAttr(AttrID.CcurHP);
            long nMaxHp = entity.Attribute.GetAttr(AttrID.CmaxHP);
            // Integer percent, truncated. For example, 499 of 1000 HP gives 49, which passes a
            // threshold of 50; a value equal to the threshold also passes.
            long Ratio = (nCurHP * 100) / nMaxHp;
            return Ratio <= needHpRatio;
        }
    }

    /// <summary>
    /// 伤害来源单位存在某类BUFF
    /// </summary>
    public class BattleCondition_OnBehit_SourceExistBuffType : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            // Scans the buffs of the entity passed in for any whose nBuffType equals intParam1. A
            // null entity or missing buff data returns false.
            if(entity != null && entity.BuffsCompData != null)
            {
                for(int i = 0; i < entity.BuffsCompData.m_listBuffData.Count; i++)
                {
                    if(entity.BuffsCompData.m_listBuffData[i].buffTempData.nBuffType == conditionRunTime.conditionParam.intParam1)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 触发BUFF首次进入时
    /// </summary>
    public class BattleCondition_OnTriggerBuffEnter : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            BattleLogic.LSBattleConditionComponentData conditionActionComponent = entity.GetEntityComponentData<BattleLogic.LSBattleConditionComponentData>(BattleLogic.ComponentDataType.LSConditionActionComponent);
            // Finds the buff that owns this container and returns true only if its uid is in the
            // component's ToEnterBuffs list.
            var buff = entity.BuffsCompData.GetBuffByConditionUid(conditionRunTime.containerParam.uid);
            if (buff == null)
                return false;

            for (int j = 0; j < conditionActionComponent.ToEnterBuffs.Count; j++)
            {
                if (buff.nbuffUid == conditionActionComponent.ToEnterBuffs[j])
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 触发BUFF首次退出时
    /// </summary>
    public class BattleCondition_OnTriggerBuffExit : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            BattleLogic.LSBattleConditionComponentData conditionActionComponent = entity.GetEntityComponentData<BattleLogic.LSBattleConditionComponentData>(BattleLogic.ComponentDataType.LSConditionActionComponent);

            int uid = conditionRunTime.containerParam.uid;
            // Same lookup as the enter check, but it matches against ToExitBuffs.
            var buff = entity.BuffsCompData.GetBuffByConditionUid(uid);
            if (buff == null)
                return false;

            for (int j = 0; j < conditionActionComponent.ToExitBuffs.Count; j++)
            {
                if (buff.nbuffUid == conditionActionComponent.ToExitBuffs[j])
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// （参数1：时间，2：最大次数，5：-1先1后开启周期，0先开启周期后1, >0 先开启周期结束后再开启n次后1）触发间隔事件
    /// </summary>
    public class BattleCondition_IntervalTime : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            // A triggerFrameIndex of zero marks an unstarted interval, so the first call records
            // the current frame and does not fire. A start recorded at frame 0 leaves the marker
            // at 0, and the next call starts over.
            if (conditionRunTime.triggerFrameIndex == 0)
            {
                conditionRunTime.triggerFrameIndex = entity.EntityWorld.GetFrameIndex();
                return false;
            }

            // Only intParam1 is read here. For example, a start at frame 100 with ntimer 20 fires
            // at frame 120, then the base moves to 120 and the next trigger is at 140. An ntimer
            // of 0 fires on every call after the first.
            int ntimer = conditionRunTime.conditionParam.intParam1 * LSDefine.LS_FRAME_RATE / 1000;
            if (entity.EntityWorld.GetFrameIndex() - conditionRunTime.triggerFrameIndex >= ntimer)
            {
                conditionRunTime.triggerFrameIndex = entity.EntityWorld.GetFrameIndex();   
                return true;
            }
            return false;
        }
    }
    
}
