/*
 * Shrinks the owner and makes it invulnerable for the buff's duration, with a perfect-defend
 * window at the start. Being hit by an attack box within perfectTime frames of entering grants
 * energy once and plays an effect. Using any skill destroys the buff, and OnExit restores the
 * scale and grants a short invulnerability and trail. Times from config arrive in milliseconds and
 * are turned into frames.
 */
using GameData;
using AbstractVisual;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_Shrink : LSBuffComponent
    {
        /// <summary>
        /// Frames since OnEnter, advanced in OnUpdate and compared with perfectTime.
        /// </summary>
        private int curSkillLastTime;
        private int perfectTime = LSDefine.LS_FRAME_RATE;
        /// <summary>
        /// Set on the first perfect defend so later hits in the same activation grant nothing.
        /// </summary>
        private bool perfectDefend = false;
        private int KeepTime;
        private int ChangeScale;
        private int ScaleTime;
        private int EndScaleTime;
        private string perfectEffect;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if(param != null)
            {
                // Taken from the buff's configured duration rather than from the params.
                KeepTime = Parent.buffTempData.rvDuration.nValue.SRC_Value * LSDefine.LS_FRAME_RATE / 1000;
                // Milliseconds to frames with integer division; e.g. "500" at a frame rate of 30
                // gives 15.
                perfectTime = int.Parse(param[0]) * LSDefine.LS_FRAME_RATE / 1000;
                ChangeScale = int.Parse(param[1]);
                ScaleTime = int.Parse(param[2]) * LSDefine.LS_FRAME_RATE / 1000;
                EndScaleTime = int.Parse(param[3]) * LSDefine.LS_FRAME_RATE / 1000;
                // The effect id is optional; without it perfectEffect stays null.
                if(param.Length >= 5)	
                    perfectEffect = param[4];
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误",Parent.buffId) );
            }
        }

        public override void OnBeAttackBoxHit(LSHitContext context)
        {
            if(perfectDefend)
                return;

            // Inclusive check, so a hit on frame perfectTime itself still counts.
            if(curSkillLastTime <= perfectTime)
            {
                perfectDefend = true;
                EntityLogic.CollectEnergyComp.OnEnergyChange(DataLayer.Instance.miscData.skill_ShrinkAddEnergy);
                var vs = EntityLogic.EffectVisual as LSEffectVisual;
                if (vs != null)
                {
                    EffectPlayParam param = new EffectPlayParam();
                    param.bFollow = false;
                    param.strEffectID = perfectEffect;
                    param.strFollowObj = "Dummy_01";
                    vs.PlayEffect(param);
                }
					
            }
        }

        public override void OnUseSkill(int skillid)
        {
            // Any skill use ends the buff, which runs OnExit and restores the scale.
            Parent.Destroy();
        }

        private void RestoreScale()
        {
            // OnSizeChange takes keep frames, scale frames and target scale, the same order
            // OnEnter uses.
            EntityLogic.EntityScaleComp.OnSizeChange(0, EndScaleTime, 10000);
            EntityLogic.GodComp.SetGodTime(EndScaleTime);
            // EndScaleTime is converted from frames back to milliseconds for the trail.
            EntityLogic.GetComponent<LSShadowTailComp>().Start(EndScaleTime * 1000 / LSDefine.LS_FRAME_RATE + 200 - 150);
        }

        public override void OnEnter()
        {
            curSkillLastTime = 0;
            perfectDefend = false;
            EntityLogic.GodComp.SetGodTime(KeepTime);
            EntityLogic.EntityScaleComp.OnSizeChange(KeepTime, ScaleTime, ChangeScale);
            EntityLogic.GetComponent<LSShadowTailComp>().Start(3000);
            EntityLogic.BehaviorData.PerfectShrinkState = true;
            EntityLogic.Audio.PlayActionAudio("RCH_mfguang_06", true);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            curSkillLastTime++;
            // Only the perfect-shrink flag drops once the window has passed; the shrink itself
            // continues.
            if(curSkillLastTime > perfectTime)
            {
                EntityLogic.BehaviorData.PerfectShrinkState = false;
            }
        }

        public override void OnExit()
        {
            EntityLogic.BehaviorData.PerfectShrinkState = false;
            RestoreScale();
        }

        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_Shrink)
			{
				var src = other as LSBuff_Shrink; 

				this.perfectTime = src.perfectTime;
				this.curSkillLastTime  = src.curSkillLastTime;
				this.perfectDefend  = src.perfectDefend;
				this.KeepTime  = src.KeepTime;
				this.ChangeScale  = src.ChangeScale;
				this.ScaleTime  = src.ScaleTime;
				this.EndScaleTime  = src.EndScaleTime;
				this.perfectEffect  = src.perfectEffect;
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
