/*
 * Heals the owner each time it is hit while the buff has at least one stack, and heals its living
 * team-mates with a derived share. OnInit reads four parameters: the attribute the heal scales
 * from, the rate in ten-thousandths, an effect ID and the team-mate ratio. OnBeHit plays the
 * effect, computes the heal from the attribute and applies it to the owner and then to the team.
 */
using GameData;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 受到伤害恢复生命
    /// </summary>
    [Snapshot]
    public class LSBuff_BeDamageAddHp : LSBuffComponent
    {
        private AttrID addHpDependAttrId;
        private int addHpPercent;//单位万分比
        private string addHpEffectId;
        /// <summary>
        /// Applied with LS_PERCENT_RATE to the owner's heal amount to get each team-mate's heal.
        /// </summary>
        private int teamEntityAddRatio;//共骑手承受治疗的系数


        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if(param != null)
            {
                // Parameters are read by position: attribute ID, rate, effect ID, then team-mate
                // ratio.
                addHpDependAttrId = (AttrID)int.Parse(param[0]);
                addHpPercent = int.Parse(param[1]);
                addHpEffectId = param[2];
                teamEntityAddRatio = int.Parse(param[3]);
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }
        public override void OnBeHit(LSHitContext context)
        {
            // With no stacks there is no effect and no healing.
            if(Parent.overlayCount <=0)
                return;
            if (EntityLogic.EffectVisual != null)
            {
                GameData.EffectPlayParam effParam = new GameData.EffectPlayParam();
                effParam.bFollow = false;
                effParam.strEffectID = addHpEffectId;
                effParam.strFollowObj = "Dummy_01";
                EntityLogic.EffectVisual.PlayEffect(effParam);
            }
            long baseHp = EntityLogic.Attribute.GetAttr(addHpDependAttrId);
            // Integer arithmetic truncates, so a small attribute or a small rate can give a heal
            // of 0.
            long realAddHp = baseHp * addHpPercent / LSDefine.LS_TEN_THOUSAND_RATE;
            //治疗本身
            if (EntityLogic.Attribute.IsAlive)
            {
                EntityLogic.Attribute.ChangeCurHp(realAddHp, true);
            }
            //给同队友治疗
            LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(EntityLogic);
            if (team != null)
            {
                // The team-mate share comes from the owner's heal, not from each mate's own
                // attribute, so every mate gets the same amount.
                long targetAddHp = realAddHp * teamEntityAddRatio / LSDefine.LS_PERCENT_RATE;
                List<LSEntity> targetEntities = team.GetTeamMembers();
                for(int i = 0; i < targetEntities.Count; i++)
                {
                    // The owner is skipped by BuddyID because it was healed above; dead members
                    // get nothing.
                    if(targetEntities[i].Attribute.IsAlive &&  targetEntities[i].BuddyID != EntityLogic.BuddyID)
                    {
                        targetEntities[i].Attribute.ChangeCurHp(targetAddHp, true);
                    }
                }
            }

        }
        public override void OnEnter()
        {

        }
        public override void OnUpdate()
        {
            base.OnUpdate();
        }
        public override void OnExit()
        {
        }

        /// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_BeDamageAddHp otherZ = other as LSBuff_BeDamageAddHp;
            if (otherZ != null)
            {
                this.addHpDependAttrId = otherZ.addHpDependAttrId;
                this.addHpPercent = otherZ.addHpPercent;
                this.addHpEffectId = otherZ.addHpEffectId;
                this.teamEntityAddRatio = otherZ.teamEntityAddRatio;
        }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
