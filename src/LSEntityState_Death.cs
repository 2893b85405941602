/*
 * Death state for an entity. Entry clears the render toggle and the dying flag and sets the flash
 * interval to half a second of frames; exit stops the body flash. ShowDeathEffect picks one of
 * three death presentations from the entity template's death effect type. UpdateBoyDeadFlash then
 * counts frames down on each call: it either blinks the body until flashTime runs out or waits out
 * deadingDestoryTime, then hides the entity, disables it and destroys it if it is not a character.
 * Overwrite copies every timer and flag, so a restored snapshot resumes mid-effect.
 */
using GameData;
using libLockstep;
using static GameData.XplActTemplate;

namespace BattleLogic
{
	/// <summary>
	/// 死亡
	/// </summary>
    [DeepCopy.Snapshot]
	public class LSEntityState_Death : LSEntityState
	{
		/// <summary>
		/// Lazily fetched BeAttack behavior data; the first read caches it in m_data, and Overwrite
		/// deep-copies it.
		/// </summary>
		protected BehaviorData_BeAttack data
		{
			get
			{
				if (m_data == null) m_data = Parent.BehaviorData.GetBehaviorData<BehaviorData_BeAttack>((int)EntityStateType.BeAttack);
				return m_data;
			}
		}
		private BehaviorData_BeAttack m_data = null;
        /// <summary>
        /// The body flash lasts 5/3 of a second in frames, for example 50 at 30 frames per second;
        /// integer division truncates.
        /// </summary>
        protected int flashTime = LSDefineBridge.LS_FRAME_RATE * 5 / 3;
        /// <summary>
        /// Frames until the next visibility toggle; OnStateBegin resets it to half a second.
        /// </summary>
        protected int flashFreq = 24;
        protected bool bRender = false;
        protected int DeathEffectType;

        protected bool bodyDeadflashing = false;
        protected bool bDeading = false;
        /// <summary>
        /// Frames to wait before hiding a type 1 or type 2 death; ShowDeathEffect overrides it with
        /// two seconds.
        /// </summary>
        protected int deadingDestoryTime = 3 * LSDefineBridge.LS_FRAME_RATE;

        public LSEntityState_Death()
        { }

        public LSEntityState_Death(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        { }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            bRender = false;
            bDeading = false;
            // The first toggle waits half a second; later toggles wait an eighth of a second, as
            // set in UpdateBoyDeadFlash.
            flashFreq = LSDefineBridge.LS_FRAME_RATE / 2;
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            bodyDeadflashing = false;
            base.OnStateEnd();
        }

		protected override void OnUpdate()
		{
            base.OnUpdate();
		}

        /// <summary>
        /// Each call advances one frame of whichever death effect is active; the flash branch takes
        /// priority over the timed-dying branch.
        /// </summary>
        protected void UpdateBoyDeadFlash()
        {
            if (bodyDeadflashing)
            {
                flashTime--;
                // flashTime is reset so the next flash starts with its full duration.
                if (flashTime < 0)
                {
                    bodyDeadflashing = false;
                    flashTime = LSDefineBridge.LS_FRAME_RATE*5/3;

                    //非角色(如怪物)在死亡闪完后销毁
                    if (!Parent.IsCharacter)
                        Parent.Destroy();

                    //否则直接不可见
                    Parent.SetRender(false);
                    // Characters stay in the world but are hidden and disabled.
                    Parent.Enable = false;
                }
                else
                {
                    //做闪烁,会导致快速切换显示状态也是有可能的
                    flashFreq--;
                    if (flashFreq <= 0)
                    {
                        // Render is set to bRender and then bRender flips, so successive toggles
                        // alternate visibility. bRender starts false, so the first toggle hides
                        // the body. For example, at 24 frames per second the first toggle comes
                        // after 12 frames and each later one every 3 frames.
                        Parent.SetRender(bRender);
                        bRender = !bRender;
                        flashFreq = LSDefineBridge.LS_FRAME_RATE / 8;
                    }
                }
            }
            else
            {
                if (bDeading)
                {
                    deadingDestoryTime--;
                    if (deadingDestoryTime < 0)
                    {
                        bodyDeadflashing = false;
                        // Type 2 used the death shader; the body is hidden and the material alpha
                        // is set back to 1.
                        if (DeathEffectType == 2)
                        {
                            Parent.SetRender(false);
                            Parent.Visual.SetRendererMaterialAlpha(1);
                        }
                        //非角色(如怪物)在死亡闪完后销毁
                        if (!Parent.IsCharacter)
                            Parent.Destroy();
                        //否则直接不可见
                        Parent.Enable = false;
                        bDeading = false;
                    }
                }
            }
        }


        /// <summary>
        /// Clears buffs on death by removing every buff except the not-time kind and then calling
        /// DoRemoveBuff.
        /// </summary>
        protected void DestoryBuff()
        {
            //销毁时判断角色和buff是否为null
            if (Parent != null && Parent.BuffSystem != null)
            {
                //处理角色的buff
                Parent.BuffsCompData.RemoveAllBuffExceptNotTime();
                Parent.BuffsCompData.DoRemoveBuff();
            }
        }

        /// <summary>
        /// Reads nDeathEffectType from the entity template. Type 0 blinks the body when
        /// EnableDeadFlashing allows it. Type 1 plays the dead effect and sound, hides the body and
        /// finishes after two seconds. Type 2 switches to the death shader, plays the sound and
        /// finishes after two seconds. Any other value sets up no effect.
        /// </summary>
        protected void ShowDeathEffect()
        {
            EntityTempData tempData = GameData.DataLayer.Instance.entityTempData;
            EntityTplData data = tempData.GetEntityTempByID(Parent.TemplateID);
            DeathEffectType = data.nDeathEffectType;
            if (data.nDeathEffectType == 0)
            {
                bodyDeadflashing = Parent.BehaviorData.EnableDeadFlashing;
            }
            else if(data.nDeathEffectType == 1)
            {
                deadingDestoryTime = 2 * LSDefineBridge.LS_FRAME_RATE;
                Parent.EffectVisual.PlayDeadEffect();
                Parent.Audio.PlayDeadSFX();
                Parent.SetRender(false);
                bDeading = true;
            }
            else if(data.nDeathEffectType == 2)
            {
                Parent.Visual.SetDeathEffectShader();
                deadingDestoryTime = 2 * LSDefineBridge.LS_FRAME_RATE;
                Parent.Audio.PlayDeadSFX();
                bDeading = true;
            }

        }




        //覆盖执行
        public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_Death)
			{
				var o = other as LSEntityState_Death;
				// A null source clears m_data; otherwise m_data is created if needed and filled in
				// place.
				if (o.m_data == null)
				{
					m_data = null;
				}
				else
				{
					if (m_data == null) m_data = new BehaviorData_BeAttack();
					m_data.Overwrite(o.m_data);
				}
                flashTime = o.flashTime;
                flashFreq = o.flashFreq;
                bRender = o.bRender;
                bodyDeadflashing = o.bodyDeadflashing;
                bDeading = o.bDeading;
                deadingDestoryTime = o.deadingDestoryTime;
                DeathEffectType = o.DeathEffectType;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
