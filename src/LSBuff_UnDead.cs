/*
 * Lets the owner survive a killing blow once per cooldown. OnBeforeKilled, when no cooldown is
 * running, sets the UnDead attribute, starts a countdown of maxCDTime frames and restarts the
 * parent buff's timer with that length. The next OnUpdate clears UnDead again, and the countdown
 * then runs down by one per update until the protection can trigger again.
 */
using GameData;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_UnDead : LSBuffComponent
    {
        private int currCoolDownTime = 0;
        private int maxCDTime = 0;
        private bool isInCD = false;
        private bool isClear = false;
        private int buffId = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Seconds to frames; e.g. "5" at a frame rate of 30 gives 150.
                maxCDTime = Int32.Parse(param[0]) * LSDefine.LS_FRAME_RATE;
                buffId = Int32.Parse(param[1]);
            }
        }

        public override void OnEnter()
        {
            
        }

        public override void OnUpdate()
        {
            if (isInCD)
            {
                // isClear keeps the UnDead window only until the first update after the kill
                // check.
                if (isClear)
                {
                    isClear = false;
                    EntityLogic.Attribute.UnDead = false;
                }

                currCoolDownTime--;
                // Clamped to 0 and the cooldown ends, so the next lethal hit is caught again.
                if (currCoolDownTime <= 0)
                {
                    currCoolDownTime = 0;
                    isInCD = false;
                }
            }
        }

        public override void OnExit()
        {
            
        }

        public override void OnBeforeKilled()
        {
            // During cooldown a lethal hit is not intercepted here.
            if (!isInCD)
            {
                isInCD = true;
                currCoolDownTime = maxCDTime;
                EntityLogic.Attribute.UnDead = true;
                isClear = true;
                // The parent's max frame and start frame are reset so its remaining life matches
                // the cooldown.
                Parent.nMaxFrame = maxCDTime;
                //刷新时间
                Parent.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();

                if (EntityLogic.BuffSystem != null)
                {
                    SBuffAddContext addContext = new SBuffAddContext();
                    addContext.nBuffID = buffId;
                    addContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                    addContext.eTypeUse = eUseType.eType_Entity;
                    addContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                    addContext.addPath.Add((eSrcPath)eAddType.eAddType_Skill | (eSrcPath)eAddType.eAddType_Buff);
                    addContext.triggerNetID = EntityLogic.BuddyID;
                    addContext.nBufferDamage = 0;
                    addContext.nOrgAllDamage = 0;
                    addContext.defaultOverlayCount = 0;
                    addContext.nFinalDamage = 0;
                    addContext.bIsAddSelf = false;
                }
            }
        }

        


        public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_UnDead)
			{
				var src = other as LSBuff_UnDead; 

				this.currCoolDownTime  = src.currCoolDownTime;
				this.maxCDTime  = src.maxCDTime;
				this.isInCD  = src.isInCD;
				this.isClear  = src.isClear;
				this.buffId  = src.buffId;
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
