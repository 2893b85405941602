/*
 * Buff that spends one stack each time the owner suffers a physical hit. Each time, it plays a
 * configured effect and heals by a share of a chosen attribute. The parameters give the attribute
 * ID, the share and the effect ID, in that order. When the last stack is used, the parent buff is
 * destroyed.
 */
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_SufferedPhysicalAddHp : LSBuffComponent
    {
        private AttrID addHpDependAttrId;
        private int addHpPercent;
        string addHpEffectId;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                this.addHpDependAttrId = (AttrID)int.Parse(param[0]);
                this.addHpPercent = int.Parse(param[1]);
                this.addHpEffectId = param[2];
            }
            else
            {
                throw new System.Exception($"buffid:{Parent.buffId} AttributeEff字段配置错误");
            }
        }

        public override void OnSufferedPhysical()
        {
            // With no stacks left, nothing happens, so a hit after the count reaches zero neither
            // heals nor destroys again.
            if(Parent.overlayCount<=0)
            {
                return;
            }

            LSEffectVisual effect_visual = EntityLogic.EffectVisual;
            if (effect_visual != null)
            {
                EffectPlayParam param = new EffectPlayParam();
                param.bFollow = false;
                param.strEffectID = addHpEffectId;
                // The effect is attached to the fixed object name Dummy_01, not a configured one.
                param.strFollowObj = "Dummy_01";
                effect_visual.PlayEffect(param);
            }
            // The stack is removed before healing, so the check below sees the count left after
            // this hit.
            Parent.overlayCount--;
            var atatchSource = (long)EntityLogic.Attribute.GetAttr(addHpDependAttrId);
            // The share is read as parts of LS_TEN_THOUSAND_RATE. The attribute is cast to long
            // first so the multiplication happens in long.
            var addHp = atatchSource * this.addHpPercent / LSDefine.LS_TEN_THOUSAND_RATE;
            EntityLogic.Attribute.ChangeCurHp(addHp);
            if (Parent.overlayCount <= 0)
            {
                Parent.Destroy();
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
        
        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_SufferedPhysicalAddHp)
            {
                var o = other as LSBuff_SufferedPhysicalAddHp;
                addHpDependAttrId = o.addHpDependAttrId;
                addHpPercent = o.addHpPercent;
                addHpEffectId = o.addHpEffectId;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
