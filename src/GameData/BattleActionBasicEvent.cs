/*
 * Defines the battle actions that a condition container can run on an entity. Each class overrides
 * DoAction and reads its settings from the integer fields of param.actionParam, or from the string
 * field for one action. Some classes also override DoActionEnd to undo what DoAction set.
 * Durations are turned into frame counts by multiplying by LSDefine.LS_FRAME_RATE and dividing by
 * LS_THOUSAND_RATE or 1000, and this integer division truncates. Paired start and end actions key
 * their entry by param.actionUid. When an action came from a buff, param.containerParam.uid finds
 * that buff through BuffsCompData.GetBuffByConditionUid.
 */
using System.Collections.Generic;

namespace GameData
{
    #region Basic

    /// <summary>
    /// 修改基础属性（参数1：类型  参数2：属性Id  参数3:数值）
    /// </summary>
    public class BattleAction_ChangeBaseAttribute : BattleActionEvent
    {
        /// <summary>
        /// Changes HP or energy by a flat amount or by an amount scaled from an attribute,
        /// multiplied by the stack count of the triggering buff. intParam1 picks the target: 1 is
        /// current HP, 2 is team energy and 3 is CollectEnergyComp. intParam2 is 0 for a flat
        /// intParam3, or an attribute id of the source entity to scale by. The scaled form only
        /// handles intParam1 == 1. A negative intParam2 or any other intParam1 does nothing.
        /// </summary>
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Actions that did not come from a buff count as one stack, and the target entity is
            // their source.
            int stackCount = 1;
            var triggerEntity = (BattleLogic.LSEntity)null;

            // For a buff source, the stack count and the source entity come from the buff, and the
            // action stops if the buff can no longer be found. The triggerNetID lookup can return
            // null, which skips the scaled branch below.
            if (param.containerParam.triggerSourceKind == LSActionSourceKind.Buff)
            {
                var runtimeBuffData = entity.BuffsCompData.GetBuffByConditionUid(param.containerParam.uid);
                if (runtimeBuffData == null)
                    return;

                stackCount = runtimeBuffData.overlayCount;
                triggerEntity = entity.EntityWorld.EntityManager.GetEntityByBuddyid(runtimeBuffData.triggerNetID);
            }
            else
            {
                triggerEntity = entity;
            }

            if (param.actionParam.intParam2 == 0)
            {
                if (param.actionParam.intParam1 == 1)
                {
                    // Only negative values go through the damage message; zero or positive values
                    // heal. In that else branch intParam3 is non-negative, so the second
                    // ChangeCurHp argument is always true.
                    if(param.actionParam.intParam3 < 0)
                    {
                        BattleLogic.DamagePerSecondParam damageParam = new BattleLogic.DamagePerSecondParam();
                        damageParam.target = entity;
                        // For example, intParam3 of -50 on a 3-stack buff gives a damageValue of
                        // 150 at weight 10000. The attacker can be null here, because the null
                        // check on triggerEntity only guards the scaled branch.
                        damageParam.damageValue = System.Math.Abs(param.actionParam.intParam3 * stackCount);
                        damageParam.attacker = triggerEntity;
                        damageParam.weight = 10000;
                        game.ProcessGameMsg(entity.EntityWorld, DgMsgID.JSBT_DoDamAction_PerSecond, damageParam);
                    }
                    else
                        entity.Attribute.ChangeCurHp(System.Math.Abs(param.actionParam.intParam3 * stackCount), param.actionParam.intParam3 >= 0);
                }
                //energy
                if (param.actionParam.intParam1 == 2)
                {
                    // Keeps the sign of intParam3 times stacks, so a negative value lowers team
                    // energy.
                    entity.Attribute.ModifyTeamCurEnergy(param.actionParam.intParam3 * stackCount);
                }
                if (param.actionParam.intParam1 == 3)
                {
                    entity.CollectEnergyComp.OnEnergyChange(param.actionParam.intParam3 * stackCount);
                }
            }

            if (param.actionParam.intParam2 > 0 && triggerEntity != null)
            {
                if (param.actionParam.intParam1 == 1)
                {
                    // Multiplies the source attribute by intParam3 and by the stack count, then
                    // divides by LS_THOUSAND_RATE. Integer division truncates toward zero, so a
                    // small negative product can become 0 and fall into the heal branch with an
                    // amount of 0.
                    long change = ((triggerEntity.Attribute.GetAttr((AttrID)param.actionParam.intParam2) * param.actionParam.intParam3 * stackCount) / LSDefine.LS_THOUSAND_RATE);
                    if (change < 0)
                    {
                        BattleLogic.DamagePerSecondParam damageParam = new BattleLogic.DamagePerSecondParam();
                        damageParam.target = entity;
                        // The damage message carries the raw attribute as damageValue and
                        // |intParam3 × stacks| as weight, not the divided change.
                        damageParam.damageValue = triggerEntity.Attribute.GetAttr((AttrID)param.actionParam.intParam2);
                        damageParam.weight = System.Math.Abs(param.actionParam.intParam3 * stackCount);
                        damageParam.attacker = triggerEntity;
                        game.ProcessGameMsg(entity.EntityWorld, DgMsgID.JSBT_DoDamAction_PerSecond, damageParam);
                    }
                    else
                    {
                        // change is non-negative here, so this heals and then broadcasts
                        // BuffAttrChange with the change as nCurHp.
                        entity.Attribute.ChangeCurHp(System.Math.Abs(change), change >= 0);

                        HPChangeParam tempHp = new HPChangeParam();
                        tempHp.nNetID = entity.BuddyID;
                        tempHp.nCurHp = change;
                        Global.Messenger.Broadcast<HPChangeParam, bool>(DgMsgID.BuffAttrChange, tempHp, true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 禁空（参数1：持续时间）
    /// </summary>
    public class BattleAction_Grounded : BattleActionEvent
    {
        /// <summary>
        /// Starts a Grounded restriction for intParam1 converted to frames and sets NotHitFly. Both
        /// steps only happen when the entity has restricted behavior data.
        /// </summary>
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
            {
                behaviorData.StartRestrict(BattleLogic.RestrictDefine.Grounded, param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
                entity.Attribute.NotHitFly = true;
            }
        }
        /// <summary>
        /// Ends the Grounded restriction if restricted data exists. It clears NotHitFly either way.
        /// </summary>
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            base.DoActionEnd(game, param, entity);
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
                behaviorData.EndRestricted(BattleLogic.RestrictDefine.Grounded);
            entity.Attribute.NotHitFly = false;
        }
    }
    /// <summary>
    /// 眩晕（参数1：持续时间）
    /// </summary>
    public class BattleAction_Stun : BattleActionEvent
    {
        /// <summary>
        /// Starts a Stun restriction for the converted duration; DoActionEnd ends it when the
        /// action ends.
        /// </summary>
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
            {
                behaviorData.StartRestrict(BattleLogic.RestrictDefine.Stun, param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
            }
        }
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            base.DoActionEnd(game, param, entity);
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
            {
                behaviorData.EndRestricted(BattleLogic.RestrictDefine.Stun);
            }
        }
    }
    /// <summary>
    /// 定身（参数1：持续时间）
    /// </summary>
    public class BattleAction_Halt : BattleActionEvent
    {
        /// <summary>
        /// Starts a Halt restriction for the converted duration. Unlike Stun and Grounded, this
        /// class has no DoActionEnd override to end it.
        /// </summary>
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
            {
                behaviorData.StartRestrict(BattleLogic.RestrictDefine.Halt, param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
            }
        }
    }
    /// <summary>
    /// 沉睡（参数1：持续时间）
    /// </summary>
    public class BattleAction_Sleep : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            BattleLogic.BehaviorData_Restricted behaviorData = entity.BehaviorData.GetBehaviorData<BattleLogic.BehaviorData_Restricted>(BattleLogic.IBehaviorData.EBehaviorDataType.Restricted);
            if (behaviorData != null)
            {
                // If StartRestrict reports failure and the action came from a buff, the buff that
                // owns this condition container is removed. That buff is therefore not kept when
                // the sleep could not start.
                if (!behaviorData.StartRestrict(BattleLogic.RestrictDefine.Sleep, param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE))
                {
                    //!移除buff
                    if (param.containerParam.triggerSourceKind == LSActionSourceKind.Buff)
                    {
                        var runtimeBuffData = entity.BuffsCompData.GetBuffByConditionUid(param.containerParam.uid);
                        if (runtimeBuffData != null)
                            entity.BuffsCompData.OnRemoveBuffByUID(runtimeBuffData.nbuffUid);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 霸体（有时间为临时霸体，时间填0是永久永久霸体）
    /// </summary>
    public class BattleAction_Steady : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            if (entity.SteadyComp != null)
            {
                // Entities without a SteadyComp ignore this action. A duration of 0 stays 0 after
                // the frame conversion.
                entity.SteadyComp.OnActionCauseSteady(param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
            }
        }
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            base.DoActionEnd(game, param, entity);
        }
    }
    /// <summary>
    /// 无敌（参数1：持续时间）
    /// </summary>
    public class BattleAction_God : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            if (entity.GodComp != null)
            {
                // Entities without a GodComp are unaffected; the duration uses the same frame
                // conversion as the restrictions.
                entity.GodComp.SetGodTime(param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
            }
        }
    }

    /// <summary>
    /// 修改技能CD
    /// </summary>
    public class BattleAction_ChangeSkillCd : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            if (entity.LsSkill != null)
            {
                // intParam1 is passed as the sort argument. intParam2 is passed as a Ratio value
                // after the same frame conversion used for durations. Entities without LsSkill are
                // skipped.
                entity.LsSkill.ResetEndSkillCDBySort(param.actionParam.intParam1, GameValueType.Ratio, param.actionParam.intParam2 * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE);
            }
        }
    }
    /// Buff行为
    /// <summary>
    /// 移除Buff（参数1：BuffID）
    /// </summary>
    public class BattleAction_RemoveBuff : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Removes buffs by template ID (intParam1), whereas RemoveTriggerBuff removes one
            // instance by its uid.
            entity.BuffsCompData.OnRemoveBuffByBuffID(param.actionParam.intParam1);
        }
    }
    /// <summary>
    /// 移除触发Buff
    /// </summary>
    public class BattleAction_RemoveTriggerBuff : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Finds the buff that owns this condition container and removes that instance by
            // nbuffUid. If no buff matches, nothing happens.
            var runtimeBuffData = entity.BuffsCompData.GetBuffByConditionUid(param.containerParam.uid);
            if (runtimeBuffData != null)
                entity.BuffsCompData.OnRemoveBuffByUID(runtimeBuffData.nbuffUid);
        }
    }
    #endregion

    #region 技能池行为
    /// <summary>
    /// 技能伤害提升能力
    /// </summary>
    public class BattleAction_SkillDamageAbility : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Registers the whole runtime action. DoActionEnd removes it by actionUid, so both
            // calls must receive the same param.
            entity.Attribute.AddLSDamageAbilityDic(param);
        }
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            entity.Attribute.RemoveLSDamageAbilityDic(param.actionUid);
        }
    }
    #endregion

    #region 使用技能

    /// <summary>
    /// 释放技能
    /// </summary>
    public class BattleAction_UseSkill : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Asks LsSkill to use skill id intParam1.
            entity.LsSkill.RequestUseSkill(param.actionParam.intParam1);
        }
    }
    #endregion

    #region Bullet相关
    /// <summary>
    /// 添加Buff给自己
    /// </summary>
    public class BattleAction_AddBuffToSelf : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            entity.BuffSystem.AddBuffSelf(param.actionParam.intParam1);
        }
    }
    /// <summary>
    /// 添加Buff给伤害源
    /// </summary>
    public class BattleAction_AddBuffToDamageSource : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // The damage source is the executor recorded in the entity's last hit data. If that
            // entity cannot be found, or it has no BuffSystem, no buff is added.
            BattleLogic.LSEntity attaker = entity.EntityWorld.EntityManager.GetEntityByBuddyid(entity.Attribute.BeHitData.uiExecutorID);
            if (attaker != null && attaker.BuffSystem != null)
                attaker.BuffSystem.AddBuffSelf(param.actionParam.intParam1);
        }
    }
    /// <summary>
    /// （技能专属）给技能释放者添加带无限时间Buff（时间随技能持续时间）
    /// </summary>
    public class BattleAction_AddAura : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Builds a passive add context stamped with the current frame, with Action as its only
            // source path and the entity itself as the trigger. If BuffSystem is null, the context
            // is built but never used.
            SBuffAddContext skillAddBuff = SBuffAddContext.New();
            int nBuffID;

            nBuffID = param.actionParam.intParam1;
            skillAddBuff.nBuffID = nBuffID;
            skillAddBuff.nStartFrame = entity.EntityWorld.GetFrameIndex();
            skillAddBuff.eTypeUse = eUseType.Passive;
            skillAddBuff.addPath = new List<eSrcPath>();
            skillAddBuff.addPath.Add(eSrcPath.Action);
            skillAddBuff.triggerNetID = entity.BuddyID;

            if (entity.BuffSystem != null) entity.BuffSystem.DoAddAura(skillAddBuff);
        }
    }
    /// <summary>
    /// 大小变化
    /// </summary>
    public class BattleAction_MakeScale : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Start, duration and reborn time are converted to frames using a literal 1000
            // divisor, so values under one frame truncate to 0. intParam3 passes through unchanged
            // as the direction.
            int scaleStart    = param.actionParam.intParam1 * LSDefine.LS_FRAME_RATE / 1000;
            int scaleDurance  = param.actionParam.intParam2 * LSDefine.LS_FRAME_RATE / 1000;
            int scaleDirect   = param.actionParam.intParam3;
            int scaleRebornTime = param.actionParam.intParam4 * LSDefine.LS_FRAME_RATE / 1000;

            entity.EntityScaleComp.OnSizeChange(scaleStart, scaleDurance, scaleDirect, scaleRebornTime);
        }
    }
    #endregion

    #region 行为树专属行为
    /// <summary>
    /// 设置行为树 参数1：行为名
    /// </summary>
    public class BattleAction_SetBTBehavior : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // actionParam must be a StringActionParam. For any other type the as cast yields null,
            // and reading strParam1 then throws.
            StringActionParam stringActionParam = param.actionParam as StringActionParam;
            string strBehaviorName = stringActionParam.strParam1;

            if (entity.AIBehaviorTree != null)
                entity.AIBehaviorTree.behaviorTreeAction.ResetBehavior(strBehaviorName);
        }
    }

    #endregion

    #region 属性专属行为
    /// <summary>
    /// 修改属性 参数1:属性id 参数2:属性值
    /// </summary>
    public class BattleAction_ChangeAttribute : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Builds a one-entry attribute dict that sets attribute intParam1 to intParam2 and
            // stores it under actionUid. DoActionEnd removes that same entry, so the change lasts
            // only while the action runs.
            int changeAttrId = param.actionParam.intParam1;
            AttrDict tmpAttrList = new AttrDict();
            tmpAttrList.OverwriteAttr(changeAttrId, param.actionParam.intParam2);
            BattleLogic.LSBattleConditionComponentData conditionActionComponent = entity.GetEntityComponentData<BattleLogic.LSBattleConditionComponentData>(BattleLogic.ComponentDataType.LSConditionActionComponent);
            conditionActionComponent.AddAttr(param.actionUid, tmpAttrList);
        }
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            BattleLogic.LSBattleConditionComponentData conditionActionComponent = entity.GetEntityComponentData<BattleLogic.LSBattleConditionComponentData>(BattleLogic.ComponentDataType.LSConditionActionComponent);
            conditionActionComponent.RemoveAttr(param.actionUid);
        }
    }

    /// <summary>
    /// 设置BTag 参数1:标签
    /// </summary>
    public class BattleAction_SetBTParamId : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Sets parameter id intParam1 on the behavior tree agent, but only when both the tree
            // and the agent exist.
            if (entity.AIBehaviorTree != null && entity.AIBehaviorTree.g_Agent != null)
                entity.AIBehaviorTree.g_Agent.SetBTParamId(param.actionParam.intParam1);
        }
    }

    /// <summary>
    /// 驱散BUFF
    /// </summary>
    public class BattleAction_ClearBuffType : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            if (entity.BuffsCompData != null)
            {
                // Only sets the destorying flag on buffs whose nBuffType equals intParam1. Nothing
                // leaves the list here, so the forward index loop stays valid.
                for (int i = 0; i < entity.BuffsCompData.m_listBuffData.Count; i++)
                {
                    if(entity.BuffsCompData.m_listBuffData[i].buffTempData.nBuffType == param.actionParam.intParam1)
                        entity.BuffsCompData.m_listBuffData[i].destorying = true;
                }
            }
        }
    }

    /// <summary>
    /// 禁止自动寻路
    /// </summary>
    public class BattleAction_ForbidEscape : BattleActionEvent
    {
        public override void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Entities without Behavior skip the forbid message, but DoActionEnd still sends the
            // finish message.
            if (entity.Behavior != null)
            {
                // The entity is its own source (LSBehavior.OnSufferedForbidEscape), so DoActionEnd
                // releases this action's forbid alone.
                entity.ProcessMsg((int)BattleLogic.DGBehaviorEvent.OB_ForbidEscape, entity, 0);
            }
        }
        public override void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
            // Passes the entity itself as the source, the same as DoAction.
            entity.ProcessMsg((int)BattleLogic.DGBehaviorEvent.OB_FinishForbidEscape, entity);
            if (entity.EntityWorld.EntitySelf.BuddyID == entity.BuddyID)
            {
            }
        }
    }
    #endregion
}
