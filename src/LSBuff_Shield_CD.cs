/*
 * Shortens the cooldown tied to a given buff id for as long as this buff lasts. OnEnter adds the
 * reduction through the parent's buffAttr, and OnExit subtracts the same amount.
 */
using GameData;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_Shield_CD : LSBuffComponent
    {
        private int buffid = 0;
        private int buff_reducedCD = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                buffid = Int32.Parse(param[0]);
                // Seconds in config, frames here; e.g. "2" at a frame rate of 30 gives 60.
                buff_reducedCD = Int32.Parse(param[1]) * LSDefine.LS_FRAME_RATE;
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            if (Parent.buffAttr != null)
            {
                Parent.buffAttr.ModifyReducedCD(buffid, buff_reducedCD);
            }
        }

        /// <summary>
        /// Undoes exactly what OnEnter added, so buff_reducedCD must not change in between; when
        /// buffAttr is null both steps are skipped.
        /// </summary>
        public override void OnExit()
        {
            if (Parent.buffAttr != null)
            {
                Parent.buffAttr.ModifyReducedCD(buffid, -buff_reducedCD);
            }
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_Shield_CD)
			{
				var src = other as LSBuff_Shield_CD; 

				this.buffid  = src.buffid;
				this.buff_reducedCD  = src.buff_reducedCD;
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
