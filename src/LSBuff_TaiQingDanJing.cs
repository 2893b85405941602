/*
 * Applies the LSTaiqingdanjingComp effect with the configured value while the buff lasts, calling
 * DoEffect on enter and RemoveEffect(true) on exit; an owner without that component gets neither
 * call.
 */
using GameData;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_TaiQingDanJing : LSBuffComponent
    {
        int value = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Only the first param is read; a non-numeric value makes Int32.Parse throw during
                // OnInit.
                value = Int32.Parse(param[0]);
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            LSTaiqingdanjingComp comp = EntityLogic.GetComponent<LSTaiqingdanjingComp>();
            if(comp != null)
            {
                comp.DoEffect(value);
            }
        }


        public override void OnExit()
        {
            LSTaiqingdanjingComp comp = EntityLogic.GetComponent<LSTaiqingdanjingComp>();
            if(comp != null)
            {
                // Removal takes no value, so it does not depend on what DoEffect received.
                comp.RemoveEffect(true);
            }
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_TaiQingDanJing)
			{
				var src = other as LSBuff_TaiQingDanJing; 

				this.value  = src.value;
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
