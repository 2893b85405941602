/*
 * Grants attribute bonuses that grow with the owner's missing HP. OnInit reads the bonus attribute
 * IDs, the HP step and the gain per step. RefreshAttr rebuilds the bonus in one AttrDict and
 * registers it with the parent buff under buffAttrID. It runs again on entering, on being hit, on
 * healing and on revival, and OnExit removes the bonus under the same key.
 */
using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 狂暴添加属性
    /// </summary>
    [Snapshot]
    public class LSBuff_Berserk : LSBuffComponent
    {
        /// <summary>
        /// Filled from the '&amp;'-separated first parameter.
        /// </summary>
        List<int> lstAttrs = new List<int>(); //加成的属性类型:AttrID.Phys_ATK&AttrID.Magic_ATK
        int life_loss_per = 0;		//每损失...生命值:10
        int attrs_acc_per = 0;		//增加...点属性:5
        AttrDict attr = new AttrDict();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                if (param.Length == 3)
                {
                    string[] attrsParam = param[0].Split('&');
                    for (int i = 0; i < attrsParam.Length; ++i)
                    {
                        lstAttrs.Add(int.Parse(attrsParam[i]));
                    }
                    life_loss_per = int.Parse(param[1]);
                    attrs_acc_per = int.Parse(param[2]);
                    // Zero or negative values are rejected; life_loss_per is used later as a
                    // divisor.
                    if (life_loss_per <=0 || attrs_acc_per <= 0)
                    {
                        throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
                    }
                }
                else
                {
                    throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
                }
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            RefreshAttr();
        }

        public override void OnExit()
        {
            Parent.RemoveAttr(buffAttrID);
        }

        public override void OnBeHit(LSHitContext context)
        {
            RefreshAttr();
        }

        public override void OnAddHp()
        {
            RefreshAttr();
        }
        public override void OnRevive()
        {
            RefreshAttr();
        }

        private void RefreshAttr()
        {
            // Cleared first so the dictionary holds only this refresh's values before it goes to
            // the parent again under the same key.
            attr.Clear();
            long fHp = EntityLogic.Attribute.GetAttr(AttrID.CUR_BASEHP);
            long mHp = EntityLogic.Attribute.GetAttr(AttrID.MAXHP);
            for (int i = 0; i < lstAttrs.Count; ++i)
            {
                int base_val = DataLayer.Instance.attrExchangeData.GetAttrRatioBase((AttrID)lstAttrs[i]);
                // Missing HP is scaled to the attribute's ratio base: with max 1000, current 400
                // and base 100, the result is 600*100/1000 = 60, and with a step of 10 and a gain
                // of 5 per step this becomes 60/10*5 = 30.
                int attr_val = (int)((mHp - fHp) * base_val / mHp);
                // Division comes before multiplication, so partial steps are dropped: 59/10*5 =
                // 25.
                attr_val = attr_val / life_loss_per * attrs_acc_per;
                attr.OverwriteAttr(lstAttrs[i], attr_val);
            }
            Parent.AddAttrReason(buffAttrID, attr);
        }
		/// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this))
				return;
			LSBuff_Berserk otherZ = other as LSBuff_Berserk;
			if (otherZ != null)
			{
                // The list and the dictionary are copied into the existing instances where they
                // exist, and new ones are created only when this side is null.
                if (otherZ.lstAttrs == null)
                    this.lstAttrs = null;
                else
                {
                    if (this.lstAttrs == null)
                        this.lstAttrs = new List<int>();
                    this.lstAttrs.Overwrite(otherZ.lstAttrs);
                }
                this.life_loss_per = otherZ.life_loss_per;
                this.attrs_acc_per = otherZ.attrs_acc_per;
                if (otherZ.attr == null)
                    this.attr = null;
                else
                {
                    if (this.attr == null)
                        this.attr = new AttrDict();
                    this.attr.Overwrite(otherZ.attr);
                }
            }
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
