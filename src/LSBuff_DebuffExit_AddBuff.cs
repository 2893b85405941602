/*
 * Keeps a list of buff ids read from config. When OnBuffExit receives a buff whose kind is Debuff,
 * it fills one SBuffAddContext per configured id, provided the entity has a BuffSystem. The enter
 * and exit hooks do nothing, and Overwrite copies the id list from a matching instance.
 */
using GFramework;
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    // 角色带有Debuff,Debuff移除时添加一个 buff
    // Param1:奖励的buffID, 多个Buff id逗号分隔, eg:邪恶推手（406） = TauntDebuff。78&5500190&10090450&5500193  Desc = 嘲讽被移除时,给玩家添加 蓄力
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_DebuffExit_AddBuff : LSBuffComponent
    {
        /// <summary>
        /// Filled in config order by OnInit and copied by Overwrite; null is possible only after
        /// Overwrite copies a null list.
        /// </summary>
        List<int> buffs = new List<int>();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Every entry must be an integer: Int32.Parse throws on any other entry, and an
                // empty array leaves the list empty.
                for(int i = 0; i < param.Length; i++) {
                    buffs.Add(Int32.Parse(param[i]));
                }
            }
            else
            {
                // A null config throws and stops initialisation.
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }

        // 响应目标BUFF退出
        private void OnBuffExit(BuffInstance buff)
        {
            // Only buffs whose template kind is Debuff lead to any work.
            if (buff.buffTempData.ebuffKind == eBuffKind.Debuff)
            {
                for (int i = 0; i < buffs.Count; i++)
                {
                    if (EntityLogic.BuffSystem != null)
                    {
                        SBuffAddContext buffContext = new SBuffAddContext();
                        buffContext.nBuffID = buffs[i];
                        // Stamped with the current frame of the entity's world.
                        buffContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                        buffContext.eTypeUse = eUseType.Skill;
                        buffContext.addPath = new List<eSrcPath>();
                        buffContext.addPath.Add(eSrcPath.Begin);
                        // Records this entity's BuddyID as the trigger.
                        buffContext.triggerNetID = EntityLogic.BuddyID;
                        // All damage fields are left at 0, so the context carries no damage of its
                        // own.
                        buffContext.nBufferDamage = 0;
                        buffContext.nOrgAllDamage = 0;
                        buffContext.defaultOverlayCount = 0;        // 默认(传0)
                        buffContext.nFinalDamage = 0;
                        buffContext.bIsAddSelf = false;
                    }
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_DebuffExit_AddBuff)
            {
                LSBuff_DebuffExit_AddBuff otherT = other as LSBuff_DebuffExit_AddBuff;
                if (otherT.buffs == null)
                {
                    this.buffs = null;
                }
                else
                {
                    // Creates a list when this side is null, then copies the elements.
                    if (this.buffs == null)
                        this.buffs = new List<int>();
                    this.buffs.Overwrite(otherT.buffs);
                }
            }
            // Base state after the list, then Overwrite_Custom.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
