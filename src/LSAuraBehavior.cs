/*
 * Runs an aura entity. LaunchAura binds the aura to an owner, takes its aura data, places it and
 * starts its visual effect. Each Update then follows the owner and, every nPeriod frames, finds
 * targets and gives each one the configured buff. The aura ends when its total time runs out or,
 * if the data asks for it, when the triggering entity dies or is destroyed. m_bActive gates all
 * per-frame work, and SetActive restarts the lifetime clock, so the aura data must be set before
 * activation.
 */
namespace BattleLogic
{
    using System;
    using System.Collections.Generic;
    using GameData;
    using AbstractVisual;
    using protocol;
    using DeepCopy;

    [Snapshot]
    public class LSAuraBehavior : LSBehavior
    {
        public LSAuraBehavior()
        {}

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            // A template ID of 0 skips the template lookup and leaves mainEffectID as it was.
            if (this.Parent.TemplateID == 0)
            {
                return;
            }
            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
            AuraTplData data = (AuraTplData) entityTempData.GetEntityTempByID(this.Parent.TemplateID);
            this.mainEffectID = data.strMainEffID;
        }

        /// <summary>
        /// Pooled reuse reloads the effect ID from the template and starts the aura inactive until
        /// LaunchAura or GoBattle sets the flag.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
            AuraTplData data = (AuraTplData) entityTempData.GetEntityTempByID(this.Parent.TemplateID);
            this.m_bActive = false;
            this.mainEffectID = data.strMainEffID;
        }

        /// <summary>
        /// Drops the references to the aura data, visual and attacker; m_bActive and mainEffectID
        /// are left for InitOnGetFromPool to reset.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            this.auraDataDisc = null;
            this.m_visual = null;
            this.m_attackerEntity = null;
        }

        public void LaunchAura(SAuraParam param)
        {
            this.SetTargetAndCamp(param.target as LSEntity);
            // Must come before SetActive below, because SetActive stamps StartTimeFrame only on
            // aura data that is already set; otherwise the lifetime would be measured from an
            // older frame.
            this.SetAuraDataDisc(param.auraDataDisc);
            this.Parent.Transform.SetPos(param.vecPos, false);
            m_visual = this.Parent.GetComponent<AbstractVisual.LSAuraVisual>();

            // The aura only becomes active when the entity has an LSAuraVisual. Without one it
            // stays inactive, and Update does no follow or buff work unless GoBattle switches it
            // on.
            if (m_visual != null)
            {
                this.SetActive(true);
                this.m_visual.CreateAuraEffect(this.mainEffectID);
                
                if (this.auraDataDisc != null)
                {
                    if (this.auraDataDisc.followTarget && this.Parent.Owner != null)
                    {
                        this.m_visual.SetEffectFllowOwner(this.Parent.Owner, auraDataDisc.followOffset);
                    }
                }
            }
            // Without aura data there is no trigger ID, so no attacker is looked up.
            this.m_attackerEntity = param.auraDataDisc != null ? this.Parent.EntityWorld.EntityCollection.GetEntityByBuddyID(param.auraDataDisc.ntriggerNetID, true) : null;
        }

        public override void Update()
        {
            base.Update ();
            if(this.Parent.Destorying)
                return;
            
            // Auto-end: when bAuraAutoEnd is set and the attacker looked up at launch has been
            // destroyed or is no longer alive, the aura destroys itself instead of following and
            // pulsing.
            if (this.m_attackerEntity != null && (this.m_attackerEntity.Destorying || (this.m_attackerEntity.Attribute != null && !this.m_attackerEntity.Attribute.IsAlive)) && this.auraDataDisc.bAuraAutoEnd)
            {
                this.Destroy();
            }
            else
            {
                if (this.Active())
                {
                    this.UpdateFollow();
                    this.UpdateAuraAffect();
                }
            }
        }

        /// <summary>
        /// Only auras that follow their target can be switched on or off here, and the lifetime
        /// clock is not restarted.
        /// </summary>
        public void GoBattle()
        {
            if (this.auraDataDisc != null && this.auraDataDisc.followTarget)
            {
                this.m_bActive = true;
            }
        }

        public void Rest()
        {
            if (this.auraDataDisc != null && this.auraDataDisc.followTarget)
            {
                this.m_bActive = false;
            }
        }

        /// <summary>
        /// Each active frame places the aura at the owner's position plus followOffset; for
        /// example, an owner at (10,0,5) with offset (0,2,0) gives (10,2,5).
        /// </summary>
        private void UpdateFollow()
        {
            if(auraDataDisc!=null)
            {
                if (auraDataDisc.followTarget && Parent.Owner!=null)
                {
                    Parent.Transform.SetPos(Parent.Owner.Transform.Pos + auraDataDisc.followOffset, true);
                }
            }
        }

        private void UpdateAuraAffect()
        {
            if (this.Parent.EntityWorld.EntityManager == null)
                return;
            if (this.auraDataDisc == null)
                return;

            // Expiry: with StartTimeFrame 100 and nTotalTime 300, the aura is removed from the
            // collection and destroyed from frame 400 on. An nTotalTime of 0 or less means it
            // never expires by time.
            if (this.Parent.EntityWorld.GetFrameIndex() - this.auraDataDisc.StartTimeFrame >= this.auraDataDisc.nTotalTime && this.auraDataDisc.nTotalTime > 0)
            {
                this.SetActive(false);
                this.Parent.EntityWorld.EntityCollection.RemoveAura(this.Parent);
                this.Parent.Destroy();
            }
            else
            {
                // Pulse timing: with LastTimeFrame 100 and nPeriod 30, the next pulse fires at
                // frame 130. LastTimeFrame is not set on launch here, so the first pulse depends
                // on the value the aura data brings in.
                if (this.Parent.EntityWorld.GetFrameIndex() - this.auraDataDisc.LastTimeFrame >= this.auraDataDisc.nPeriod)
                {
                    this.auraDataDisc.LastTimeFrame = this.Parent.EntityWorld.GetFrameIndex();
                    int nTargetCount = 0;
                    // Fills the aura data's ListEntity with the entities the seek helper finds in
                    // range; the count is then read from that list.
                    nTargetCount = this.Parent.EntityWorld.EntitySeekHelper.FindEntityByAuraAffactMode(this.Parent, auraDataDisc.affectMode, this.auraDataDisc.auraRange, 0, this.auraDataDisc.nRadius, this.auraDataDisc.ListEntity, this.auraDataDisc.buffAttachMode);
                    int count = this.auraDataDisc.ListEntity.Count;
                    for (int i = 0; i < count; i++)
                    {
                        LSEntity entity = this.auraDataDisc.ListEntity[i];

                        // A buff ID of 0 or less means the aura applies nothing, so the loop stops
                        // at the first target.
                        if (this.auraDataDisc.nAddBuffId <= 0)
                        {
                            break;
                        }

                        SBuffAddContext param = SBuffAddContext.New();
                        param.triggerNetID = (long)entity.BuddyID;
                        param.nBuffID = this.auraDataDisc.nAddBuffId;
                        param.nStartFrame = entity.EntityWorld.GetFrameIndex();
                        param.eTypeUse = GameData.eUseType.Aura;
                        param.addPath = new List<eSrcPath>();
                        param.addPath.Add(eSrcPath.Aura);

                        // The final trigger is the aura's owner, or the aura itself when it has no
                        // owner; this replaces the target's ID set above.
                        param.triggerNetID = this.Parent.Owner != null ? (long)this.Parent.Owner.BuddyID : (long)this.Parent.BuddyID;
                        param.nBufferDamage = 0;
                        param.nOrgAllDamage = 0;
                        param.defaultOverlayCount = 0;

                        // Targets without a buff system are skipped.
                        if(entity.BuffSystem != null) entity.BuffSystem.AddBuff(param);
                    }
                }
            }
        }
        /// <summary>
        /// The aura takes its owner's camp; a null target leaves the camp unchanged.
        /// </summary>
        public void SetTargetAndCamp(LSEntity target)
        {
            this.Parent.Owner = target;
            if (this.Parent.Owner != null)
                this.Parent.Camp = this.Parent.Owner.Camp;
        }

        public void SetAuraDataDisc(AuraDataDisc auraDataDisc)
        {
            this.auraDataDisc = auraDataDisc;
        }

        public void SetCopyitemAddition(List<ItemEffInfo> add)
        {}

        /// <summary>
        /// StartTimeFrame is restamped on every call, even when the flag does not change, so
        /// deactivating also resets it.
        /// </summary>
        public void SetActive(bool bActive)
        {
            if (this.m_bActive != bActive)
                this.m_bActive = bActive;
            if (this.auraDataDisc != null)
                this.auraDataDisc.StartTimeFrame = this.Parent.EntityWorld.GetFrameIndex();
        }

        public bool Active()
        {
            return this.m_bActive;
        }

        /// <summary>
        /// Deep-copies the aura data into this instance's own AuraDataDisc, allocating one if
        /// needed, rather than sharing the other's. The attacker is copied through SnapshotHelper,
        /// and m_visual is left untouched.
        /// </summary>
        public override void Overwrite (LSComponent other)
        {
            if (HasOverwrite(this))
				return;
			if(other is LSAuraBehavior)
			{
				LSAuraBehavior _other = other as LSAuraBehavior;
                this.mainEffectID =  _other.mainEffectID ;
                if(_other.auraDataDisc == null)
                {
                    auraDataDisc = null;
                }
                else
                {
                    if(this.auraDataDisc == null)
                        auraDataDisc =  new AuraDataDisc();
                    auraDataDisc.Overwrite(_other.auraDataDisc);
                }
                this.m_bActive =  _other.m_bActive ;
                this.m_attackerEntity = SnapshotHelper.Overwrite_LSEntity(this.m_attackerEntity,_other.m_attackerEntity);
            }
			base.Overwrite (other);
			Overwrite_Custom (other);
		}
        #region 属性

        private string mainEffectID;
        private LSEntity m_attackerEntity;

        private AuraDataDisc auraDataDisc = null;

        private AbstractVisual.LSAuraVisual m_visual = null;
        #endregion

        #region 状态机相关

        private bool m_bActive = false;

        #endregion



    }
}
