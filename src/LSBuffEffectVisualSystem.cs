/*
 * Plays the visual and audio side of a buff's lifecycle on its owning entity. When a buff enters
 * or its timer resets, start and attach effects play with their sounds. Added stacks replay the
 * start effects, and exit plays the end effects and end sound. Attach effects are held per buff
 * instance in m_dictEff, keyed by effect ID, so a repeated attach reuses the running player by
 * raising its count and replaying it. DoScale and SetActiveAllAttachEffect work on the effects
 * held in that dictionary, and OnExit releases them all before playing the end visuals.
 */
using libLockstep;
using BattleLogic;
using GameData;
using AbstractVisual;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuffEffectVisualSystem : LSBuffBaseSystem
    {
        //增加一个状态
        public override void OnEnter(LSBuffInstanceData buffData)
        {
            DoStarteEffect(buffData.buffTempData);
            // Attach effects are recorded in buffData.m_dictEff, which is what lets OnExit,
            // DoScale and SetActiveAllAttachEffect reach them later.
            DoAttachEffect(buffData,buffData.buffTempData);
            EntityLogic.Audio.PlayAudioByID(buffData.buffTempData.startSound, true);
            EntityLogic.Audio.PlayAudioByID(buffData.buffTempData.attachSound, true);
        }

        public override void OnUpdate(LSBuffInstanceData buffData)
        {
        }

        public override void OnResetTime(LSBuffInstanceData buffData)
        {
            // A timer reset replays the whole entry presentation. Attach effects are keyed by
            // effect ID, so an effect already attached is restarted and its count raised instead
            // of a second copy being spawned.
            DoStarteEffect(buffData.buffTempData);
            DoAttachEffect(buffData,buffData.buffTempData);
            EntityLogic.Audio.PlayAudioByID(buffData.buffTempData.startSound, true);
            EntityLogic.Audio.PlayAudioByID(buffData.buffTempData.attachSound, true);
        }

        //结束一个状态
        public override void OnExit(LSBuffInstanceData buffData)
        {
            // Attach effects are released first and regardless of whether the owner is alive, so
            // none stays on the entity after the buff has gone.
            RemoveAllAttachEffect(buffData);
            // End effects play only while the owner is alive, so a buff that ends on a dead owner
            // shows none. The end sound below still plays whenever EntityLogic is set.
            if (this.EntityLogic != null && this.EntityLogic.Attribute.IsAlive)
            {
                DoEndEffect(buffData.buffTempData);
            }
            if (this.EntityLogic != null)
                EntityLogic.Audio.PlayAudioByID(buffData.buffTempData.endSound, true);

        }

        /// <summary>
        /// Added stacks replay only the start effects; attach effects and sounds are left as they
        /// are.
        /// </summary>
        public override void OnAddCount(LSBuffInstanceData buffData)
        {
            DoStarteEffect(buffData.buffTempData);
        }

        //开始特效
        private void DoStarteEffect(GameData.BuffTemplate buffTemp)
        {
            // A null list means the template has no effects for that stage, and an empty list
            // plays nothing; the same holds for the attach and end lists.
            if(buffTemp.listStartEff != null)
            {
                for(int i = 0; i < buffTemp.listStartEff.Count; ++i)
                    DoStarteEffect(buffTemp.listStartEff[i]);
            }
        }

        //挂载过程中的特效
        private void DoAttachEffect(LSBuffInstanceData buffData,GameData.BuffTemplate buffTemp)
        {
            if (buffTemp.listAttachEff != null)
            {
                for (int i = 0; i < buffTemp.listAttachEff.Count; ++i)
                    DoAttachEffect(buffData,buffTemp.listAttachEff[i]);
            }
        }

        //结束特效
        private void DoEndEffect(GameData.BuffTemplate buffTemp)
        {
            if (buffTemp.listEndEff != null)
            {
                for (int i = 0; i < buffTemp.listEndEff.Count; ++i)
                    DoEndEffect(buffTemp.listEndEff[i]);
            }
        }

        //开始挂载Buff
        private void DoStarteEffect(GameData.BuffEffect effect)
        {
            if (effect == null) return;

            AbstractVisual.LSEffectVisual efv = EntityLogic.EffectVisual;
            if (efv != null)
            {
                EffectPlayParam effPlayParm = new EffectPlayParam();
                // Start effects are one-shot and never follow the owner; they are placed by
                // strFollowName, raised by nDeltaY.
                effPlayParm.bFollow = false;
                effPlayParm.strEffectID = effect.strEffectID;
                effPlayParm.strFollowObj = effect.strFollowName;
                effPlayParm.RelatePos.y = effect.nDeltaY;

                efv.PlayEffect(effPlayParm);
            }
        }

        private void DoAttachEffect(LSBuffInstanceData buffData, GameData.BuffEffect effect)
        {
            if (effect == null) return;

            AbstractVisual.LSEffectVisual efv = EntityLogic.EffectVisual;
            if (efv != null)
            {
                // When an effect with the same ID is already held for this instance, it is reused.
                // For example, OnResetTime on a buff with one attach effect raises that entry's
                // count from 1 to 2 and restarts the same player.
                if (buffData.m_dictEff.TryGetValue(effect.strEffectID, out BuffUseEff _buffeff))
                {
                    _buffeff.InCreaseEffCount();
                    if (_buffeff.effPlayer != null)
                    {
                        _buffeff.effPlayer.ResetTime();
                        _buffeff.effPlayer.ReplayParticle();
                    }
                }
                else
                {
                    EffectPlayParam effPlayParm = new EffectPlayParam();
                    effPlayParm.bFollow = effect.isAttachFollow;
                    effPlayParm.flowType = (FollowType)effect.nFollowType;
                    effPlayParm.strEffectID = effect.strEffectID;
                    effPlayParm.strFollowObj = effect.strFollowName;
                    effPlayParm.RelatePos.y = effect.nDeltaY;
                    
                    LSEffect controller = efv.PlayEffect(effPlayParm);
                    if (controller != null)
                    {
                        // Auto-stop is turned off so the attached effect keeps playing for the
                        // life of the buff, until RemoveAllAttachEffect releases it.
                        controller.SetAutoStop(false);
                    }
                    // The entry is stored even when PlayEffect returned null, so later attaches of
                    // the same ID only raise the count and do not try to play it again.
                    _buffeff = new BuffUseEff();
                    _buffeff.effPlayer = controller;
                    _buffeff.InCreaseEffCount();
                    buffData.m_dictEff.Add(effect.strEffectID, _buffeff);
                }

            }

        }

        public void DoScale(LSBuffInstanceData buffData,int new_scale) {
            // Only players that are AbstractVisual.EffectPlayer are scaled. A null entry or
            // another player type is logged as an error and skipped, and the loop goes on to the
            // next entry.
            foreach (var item in buffData.m_dictEff)
            {
                if (item.Value != null)
                {
                    var effPlayer = item.Value.effPlayer as AbstractVisual.EffectPlayer;
                    if(effPlayer != null)
                    {
                        effPlayer.DoScale(new_scale);
                    }
                    else
                    {
                        LSLog.LogError("LSBuffEffectVisualSystem DoScale effPlayer == null");
                    }
                }
                else
                {
                    LSLog.LogError("LSBuffEffectVisualSystem DoScale item.Value == null");
                }
            }
        }

        //结束挂载，开始执行特效
        private void DoEndEffect(GameData.BuffEffect effect)
        {
            if (effect == null) return;
            
            AbstractVisual.LSEffectVisual efv = EntityLogic.EffectVisual;
            if (efv != null)
            {
                EffectPlayParam effPlayParm = new EffectPlayParam();
                // End effects take isAttachFollow from the template but, unlike attach effects,
                // set no follow type, and the returned controller is not kept.
                effPlayParm.bFollow = effect.isAttachFollow;
                effPlayParm.strEffectID = effect.strEffectID;
                effPlayParm.strFollowObj = effect.strFollowName;
                effPlayParm.RelatePos.y = effect.nDeltaY;
                
                efv.PlayEffect(effPlayParm);
            }
        }

        private void RemoveAllAttachEffect(LSBuffInstanceData buffData)
        {
            foreach (var item in buffData.m_dictEff)
            {
                // Each held entry is cleared before the dictionary is emptied, so no attach effect
                // is left running once the buff has exited.
                item.Value.Clear();
            }
            buffData.m_dictEff.Clear();
        }
        
        public void SetActiveAllAttachEffect(LSBuffInstanceData buffData, bool isActive)
        {
            foreach (var item in buffData.m_dictEff)
            {
                // Entries whose PlayEffect call returned null have no player and are skipped.
                if (item.Value.effPlayer != null)
                    (item.Value.effPlayer as EffectPlayer).SetEffectHideOrShow(isActive);
            }
        }
        
        // 继承下来的依赖属性
        public override void Overwrite(LSBase_Entity other)
        {
            // Returns at once when LSBase.HasOverwrite reports this object. Otherwise the base
            // state is copied first and the custom part after it.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSBuffEffectVisualSystem)
            {
                LSBuffEffectVisualSystem target = other as LSBuffEffectVisualSystem;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
