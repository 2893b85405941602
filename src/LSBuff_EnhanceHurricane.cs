/*
 * Upgrades one missile type while the buff is active. OnInit reads the target missile template id
 * and a parameter string. OnEnter subscribes to the entity's launcher event and OnExit
 * unsubscribes, so the two calls must pair. Each launched missile with the matching template id
 * gets a launcher component if it lacks one and an LSMissile_EnhanceHurricane component built from
 * the parameter string.
 */
using GFramework;
using System;
using GameData;

namespace BattleLogic
{
    /// <summary>
    // 强化疾风剑技
    // Param1: 疾风剑技的Template ID
    // Param2: 参数表述组成:瞬移技能（20000）&增伤+冷却时间缩减_准心锁敌
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_EnhanceHurricane : LSBuffComponent
    {
        /// <summary>
        /// Template id compared against every missile this entity launches.
        /// </summary>
        private int hurricane_templateId;
        /// <summary>
        /// Handed unchanged to the LSMissile_EnhanceHurricane component on each matching missile.
        /// </summary>
        private string hurricaneParams;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if(param != null)
            {
                // Both entries are required: a shorter array throws on the index, and a
                // non-numeric first entry throws from Int32.Parse.
                hurricane_templateId = Int32.Parse(param[0]);
                hurricaneParams = param[1];
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            // 监听角色 发射子弹 消息， 
            if (EntityLogic.MissileLauncher != null)
            {
                // Without a launcher at enter time nothing is subscribed, and OnExit then has
                // nothing to remove.
                EntityLogic.MissileLauncher.OnLaunchMissile += OnLaunchMissile;
            }
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit() 
        {
            if(EntityLogic.MissileLauncher != null)
            {
                EntityLogic.MissileLauncher.OnLaunchMissile -= OnLaunchMissile;
            }
        }

        // 发射子弹
        private void OnLaunchMissile(LSEntity e)
        {
            if (e == null)
                return;

            if(e.TemplateID == hurricane_templateId)
            {
                // 子弹要存在发射器
                if (e.MissileLauncher == null)
                {
                    // The launcher is added before the enhance component.
                    e.AddComponent<LSMissileLauncher>();
                }

                // 子弹上面通过参数场景了强化Buff
                if(e.GetComponent<LSMissile_EnhanceHurricane>() == null)
                {
                    e.AddComponent<LSMissile_EnhanceHurricane>(hurricaneParams);
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_EnhanceHurricane)
            {
                LSBuff_EnhanceHurricane otherT = other as LSBuff_EnhanceHurricane;
                // Only config is copied; the event subscription is not.
                this.hurricane_templateId = otherT.hurricane_templateId;
                this.hurricaneParams = otherT.hurricaneParams;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
