/*
 * Gives the owner a shield worth a percentage of its SoulHPMax, keyed by this buff's id, and shows
 * a looping follow effect while the shield holds. OnEnter and each OnTick recompute the shield and
 * re-enable the effect. The shield-disappear event hides the effect, and OnExit clears the shield,
 * unsubscribes and removes the effect. The handler is subscribed in OnInit, so OnInit must run
 * before the event can reach it.
 */
using GameData;
using DeepCopy;
using AbstractVisual;
using System;
using System.Linq;

namespace BattleLogic
{
    [Snapshot]
    //---------------------------------------------物理护盾
    public class LSBuff_Shield_MaxHP : LSBuffComponent
    {
        /// <summary>
        /// Percent of SoulHPMax; e.g. 20 with a max of 5000 gives a shield of 1000.
        /// </summary>
        private int value;
        private BuffEffect effect = new BuffEffect();
        /// <summary>
        /// Created on the first recompute with auto-stop off and kept for reuse, so later ticks
        /// only re-enable it.
        /// </summary>
        private LSEffect effPlayer = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                value = Int32.Parse(param[0]);
                effect.ParseField( string.Join(";",param.Skip(1).ToArray()));

                // 添加护盾消失的处理函数
                EntityLogic.Attribute.OnShieldDisappear += OnShieldDisappear; 
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            ModifyShieldValue();
        }

        public override void OnExit()
        {
            // Clears the shield slot for this buff id before the handler is detached.
            EntityLogic.Attribute.ClearShieldValue(Parent.buffId);

            // 解除护盾消失的回调函数
            EntityLogic.Attribute.OnShieldDisappear -= OnShieldDisappear; 

            if (effPlayer != null)
			{
				// Auto-stop is switched back on before the manager removes the effect.
				effPlayer.SetAutoStop(true);
				EffectManager.Instance().RemoveEffect((EffectPlayer)effPlayer);
				effPlayer = null;
			}
        }

        public override void OnTick()
        {
            ModifyShieldValue();
        }

        public override void OnBeHit(LSHitContext context)
        {
            // Only the first hit after a recompute records the interval start frame;
            // ModifyShieldValue clears bInterval again on every tick.
            if(!Parent.bInterval)
            {
                Parent.nIntervalStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                Parent.bInterval = true;
            }
        }

        private void ModifyShieldValue()
        {
            var hp = EntityLogic.Attribute.GetAttr(AttrID.SoulHPMax);
            var decValue = hp * value / 100;
            // Overwrites rather than adds, so repeated ticks refresh the shield to the current
            // max-HP share instead of stacking it.
            EntityLogic.Attribute.OverwriteShieldValue(Parent.buffId, (int)decValue);
            Parent.bInterval = false;

			if (effPlayer == null)
			{
                var vs = EntityLogic.EffectVisual as LSEffectVisual;
				if (vs != null)
				{
					EffectPlayParam param = new EffectPlayParam();
					param.bFollow = true;
					param.strEffectID = effect.strEffectID;
					param.strFollowObj = effect.strFollowName;
					param.RelatePos.y = effect.nDeltaY;

                    effPlayer = vs.PlayEffect(param);
					if (effPlayer != null)
					{
						effPlayer.SetAutoStop(false);
					}
				}
			}
			else
			{
				effPlayer.SetEnable(true);
			}
        }


        // 防护盾被破坏后移除
        private void OnShieldDisappear(int buffid,int damage)
        {
            // Events for other buffs' shields are ignored, and nothing happens before the effect
            // exists.
            if (buffid == Parent.buffId && effPlayer != null)
            {
                effPlayer.SetEnable(false);     
            }
        }

		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_Shield_MaxHP)
			{
				var src = other as LSBuff_Shield_MaxHP; 

				this.value  = src.value;
				if (src.effect == null)
				{					
					this.effect  = null;
				}
				else
				{
					if (effect == null)
						this.effect  = new GameData.BuffEffect();				
						this.effect.Overwrite(src.effect );
				}
			}
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
