/*
 * Drives a breakable scene object. Init sets up its main state machine and listens for the
 * push-finish message, which plays the effect and sound from the object's born parameters. While
 * attached to the world, the object is listed in the entity collection's broken set. Hits play a
 * hurt sound and a shake, and death switches the state to Die and reports BrokenEnd with the
 * entity to the game. Pool reuse restarts the state at Born, and recycling destroys the pushed
 * effect.
 */
namespace BattleLogic
{
    using System;
    using DeepCopy;
    using GameData;

    [Snapshot]
    public class LSBrokenBehavior : LSBehavior
    {
        private ObjInfo objInfo;
        public GameData.LSEffect effectPushItem;

        public LSBrokenBehavior()
        {}

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            // Kept so the push-finish handler can read the born-parameter events later.
            objInfo = obj as ObjInfo;
            LSEntityMainState main = new LSBrokenMainState(game, 0, null, this);
            AddEntityState(LSStateType.Main, main);
            main.Init();
            this.PlugInMsgPipe(main);

            this.RegisterMsg((int)DgMsgID.TriggerPushFinish, OnTriggerPushFinishEvent);
        }

        public override void InitBehaviorData()
        {
            BehaviorData.AddBehaviorData<BehaviorData_CommanderSurvive>((int)eBehaviorData.CommanderSurvive);
            BehaviorData.AddBehaviorData<BehaviorData_SlowDown>((int)eBehaviorData.SlowDown);
        }

        public override void InitOnGetFromPool(object param)
        {
            // objInfo is refreshed before the base reuse logic and the Born transition run.
            objInfo = param as ObjInfo;
            base.InitOnGetFromPool(param);
            this.StateMain.GotoSubState((int)eEntityMainSubState.Born);
        }

        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
            objInfo = null;
            if(effectPushItem != null)
            {
                // The effect is destroyed immediately and the reference cleared, so a reused
                // instance does not keep it.
                effectPushItem.DestroyImm();
                effectPushItem = null;
            }
        }

        public override void AttachToWorld()
        {
            base.AttachToWorld();

            this.Parent.EntityWorld.EntityCollection.AddBroken(this.Parent);
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.EntityCollection.RemoveBroken(this.Parent);
        }

        private void OnTriggerPushFinishEvent()
        {
            // Objects without a push-finish event play nothing.
            BPE_PushFinishPlayEffect pushFinishPlayEffect = objInfo.eventCollection.GetEvent<BPE_PushFinishPlayEffect>(eBornParamEvent.eBornParamEvent_PushFinish);
            if (pushFinishPlayEffect == null)
                return;
            effectPushItem = AbstractVisual.LSEffectVisual.PlaySceneEffect(pushFinishPlayEffect.effectID, this.Parent, pushFinishPlayEffect.triggerOffset, true, true);
            LSSingleton<AudioManager>.Instance.PlayAudioByID(pushFinishPlayEffect.audioID, false, 1f);
        }

        /// <summary>
        /// The base DoDead is not called; the entity goes to its Die sub-state and the game
        /// receives BrokenEnd with the entity itself.
        /// </summary>
        public override void DoDead(DeadType type, LSEntity entity = null)
        {
            this.StateMain.GotoSubState((int)eEntityMainSubState.Die);
            this.game.ProcessGameMsg(this.Parent.EntityWorld, (int)DgMsgID.BrokenEnd, Parent);
        }

        /// <summary>
        /// Empty override: the base version does not run, so being hit does not turn this object.
        /// </summary>
        protected override void DoFaceRight(LSEntity attacker, GameData.XplCommon.AttackPhysEffect physEffect)
        {}

        /// <summary>
        /// The hurt sound comes from the template's BrokenTplData and plays even when the damage
        /// has no physics effect; only the shake needs one.
        /// </summary>
        public override void BeAttack(LSEntity attacker, LSDamageData damageData, bool bIsSameDir = false)
        {
            GameData.XplCommon.AttackPhysEffect effect = damageData.sPhysData;
            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
            EntityTplData entityTempByID = entityTempData.GetEntityTempByID(this.Parent.TemplateID);
            BrokenTplData brokenTplData = entityTempByID as BrokenTplData;
            Parent.Audio.PlayAudioByID(brokenTplData.strHurtedSound, true);
            if (effect == null)
                return;
            this.DoShake(effect.m_oShakeTar);
        }

        /// <summary>
        /// Empty override, so slow-down requests have no effect on this object.
        /// </summary>
        public override void SlowDown(int durate, int slowSpeed)
        {}

        public override void Destroy()
        {
            base.Destroy();
            if (effectPushItem != null)
                this.effectPushItem.DestroyImm();
        }

        /// <summary>
        /// objInfo is deep-copied into an instance created with the same runtime type as the
        /// other's, so subclass fields survive the copy. The pushed effect is not part of the
        /// snapshot.
        /// </summary>
        public override void Overwrite (LSComponent other)
        {
            if (HasOverwrite(this))
				return;
			if(other is LSBrokenBehavior)
			{
				LSBrokenBehavior _other = other as LSBrokenBehavior;
                if(_other.objInfo == null)
                {
                    objInfo = null;
                }
                else
                {
                    if(this.objInfo == null)
                        objInfo = Activator.CreateInstance(_other.objInfo.GetType()) as GameData.ObjInfo;
                    objInfo.Overwrite(_other.objInfo);
                }
            }
			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
