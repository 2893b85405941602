/*
 * Plays a buff's visual effects and sounds on the owning entity over the buff's lifetime. Start
 * effects play once, again on enter, on time reset and on each added stack. Attach effects are
 * tracked in m_dictEff by effect ID, so a repeated ID restarts the existing player instead of
 * spawning another. OnUpdate counts calls and, on reaching four fifths of the duration value,
 * swaps the attach effects for the before-end list, once per enter or reset. OnExit clears tracked
 * effects, plays end effects on a living entity and plays the end sound; Overwrite carries the
 * dictionary and countdown state across.
 */
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic{
    [DeepCopy.Snapshot]
    public class LSBuff_EffectVisual : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            
        }

        /// <summary>
        /// This leaves the same state as OnResetTime: effects and sounds play, then the before-end
        /// countdown restarts from 0.
        /// </summary>
        public override void OnEnter()
        {
            // 执行起始技能vfx
            DoStarteEffect(Parent.buffTempData);
            // 执行附带技能vfx
            DoAttachEffect(Parent.buffTempData);
            // 播放输出音效
            EntityLogic.Audio.PlayAudioByID(Parent.buffTempData.startSound, true);
            EntityLogic.Audio.PlayAudioByID(Parent.buffTempData.attachSound, true);
            curStartTime = 0;
            // useBeforeEndEff
            this.bHasShowBeforeEndEffect = false;
            // Multiplying before dividing keeps integer precision: a duration of 7 gives 28 / 5 =
            // 5, where 7 / 5 * 4 would give 4. A duration of 100 gives 80. A duration of 0 or 1
            // gives 0, which fires the before-end step on the first update.
            this.nBeforeEndTime = Parent.buffTempData.rvDuration.nValue.Value * 4 / 5;
        }

        /// <summary>
        /// This counts OnUpdate calls since the last enter or reset and is compared against
        /// nBeforeEndTime.
        /// </summary>
        int curStartTime = 0;
        int nBeforeEndTime = 0;
        /// <summary>
        /// Latches once the before-end effects have played, so they run only once until OnEnter or
        /// OnResetTime clears it.
        /// </summary>
        bool bHasShowBeforeEndEffect = false;
        public override void OnUpdate()
        {
            // With a null or empty listBeforeEndEff, the counter never advances. Otherwise, with
            // nBeforeEndTime at 80, the 80th call raises curStartTime to 80 and fires.
            if (!bHasShowBeforeEndEffect){
                if (Parent.buffTempData.listBeforeEndEff != null && Parent.buffTempData.listBeforeEndEff.Count > 0)
                {
                    curStartTime ++;
                    if (curStartTime >= nBeforeEndTime)
                    {
                        // Attach effects are cleared first, so the before-end effects start from
                        // an empty m_dictEff and take over its tracking; a later OnExit clears
                        // them along with the rest.
                        RemoveAllAttachEffect();
                        if (Parent.buffTempData.listBeforeEndEff != null)
                        {
                            for (int i = 0; i < Parent.buffTempData.listBeforeEndEff.Count; i++)
                                DoBeforeEndEffect(Parent.buffTempData.listBeforeEndEff[i]);
                        }
                        
                        bHasShowBeforeEndEffect = true;
                    }
                }
            }
            
        }
        
        /// <summary>
        /// Start and attach effects replay. Attach IDs already in m_dictEff get their count raised
        /// and their player restarted rather than duplicated.
        /// </summary>
        public override void OnResetTime()
        {
            // 执行起始技能vfx
            DoStarteEffect(Parent.buffTempData);
            // 执行附带技能vfx
            DoAttachEffect(Parent.buffTempData);
            // 播放输出音效
            EntityLogic.Audio.PlayAudioByID(Parent.buffTempData.startSound, true);
            EntityLogic.Audio.PlayAudioByID(Parent.buffTempData.attachSound, true);
            curStartTime = 0;
            // useBeforeEndEff
            this.bHasShowBeforeEndEffect = false;
            this.nBeforeEndTime = Parent.buffTempData.rvDuration.nValue.Value * 4 / 5;
        }
        public override void OnExit()
        {
            // 移除所有附带技能vfx
            RemoveAllAttachEffect();
            // The end effect is played only on a living entity, but attach effects are cleared and
            // the end sound is played either way.
            if (EntityLogic != null && EntityLogic.Attribute.IsAlive)
            {
                // 执行结束技能vfx
                DoEndEffect(Parent.buffTempData);
            }
            // 播放输出音效
            
            if (EntityLogic != null)
                EntityLogic.Audio.PlayAudioByID(Parent.buffTempData.endSound, true);
        }
        
        /// <summary>
        /// Only start effects replay for each added stack; attach effects, sounds and the countdown
        /// are left as they are.
        /// </summary>
        public override void OnAddCount()
        {
            // 添加增加层数的特效
            DoStarteEffect(Parent.buffTempData);
        }

        /// <summary>
        /// The BuffTemp overloads each walk one template list and skip a null list; the BuffEffect
        /// overloads of the same names play a single entry.
        /// </summary>
        void DoStarteEffect(BuffTemp buffTemp)
        {
            if (buffTemp.listStartEff == null) return ;
            for(int i =0;i< buffTemp.listStartEff.Count;i++)
                DoStarteEffect(buffTemp.listStartEff[i]);
        }
        void DoAttachEffect(BuffTemp buffTemp)
        {
            if (buffTemp.listAttachEff == null) return ;
            for(int i =0;i< buffTemp.listAttachEff.Count;i++)
                DoAttachEffect(buffTemp.listAttachEff[i]);
        }
        void DoEndEffect(BuffTemp buffTemp)
        {
            if (buffTemp.listEndEff == null) return ;
            for(int i =0;i< buffTemp.listEndEff.Count;i++)
                DoEndEffect(buffTemp.listEndEff[i]);
        }
        /// <summary>
        /// Start and end effects never follow the entity and are not stored in m_dictEff, so
        /// RemoveAllAttachEffect never touches them.
        /// </summary>
        void DoStarteEffect(BuffEffect effect)
        {
            if (effect == null) return;
            var visual = EntityLogic.EffectVisual;
            if(visual != null)
            {   // 位置，角度，受击者，遵循于地面
                EffectPlayParam param = new EffectPlayParam();
                param.bFollow = false;
                param.strEffectID = effect.strEffectID;
                param.strFollowObj = effect.strFollowName;
                param.RelatePos.y = effect.nDeltaY;

                visual.PlayEffect(param);
            }
        }

        /// <summary>
        /// Unlike start effects, attach effects honour isAttachFollow and nFollowType. A second
        /// request for an ID already tracked raises its count, resets its time and replays its
        /// particles. That happens, for example, when the same effect is listed twice or a reset
        /// arrives while it plays.
        /// </summary>
        void DoAttachEffect(BuffEffect effect)
        {
            if (effect == null) return;
            var visual = EntityLogic.EffectVisual;
            if(visual != null)
            {
                BuffUseEff use = null;
                if (m_dictEff.TryGetValue(effect.strEffectID,out use))
                {
                    use.InCreaseEffCount();
                    if(use.effPlayer!=null)
                    {
                        use.effPlayer.ResetTime();
                        use.effPlayer.ReplayParticle();
                    }
                }
                else
                {
                    // 位置，角度，受击者，遵循于地面
                    EffectPlayParam param = new EffectPlayParam();
                    param.bFollow = effect.isAttachFollow;
                    param.flowType = (FollowType)effect.nFollowType;
                    param.strEffectID = effect.strEffectID;
                    param.strFollowObj = effect.strFollowName;
                    param.RelatePos.y = effect.nDeltaY;

                    LSEffect player = visual.PlayEffect(param);

                    if (player != null)
                    {
                        // Auto stop is turned off, which leaves the player to its m_dictEff entry;
                        // RemoveAllAttachEffect calls Clear on that entry.
                        player.SetAutoStop(false);
                    }

                    // The entry is stored even when PlayEffect returned null, so the ID still
                    // counts as tracked; every use of effPlayer in this class checks it for null.
                    use = new BuffUseEff();
                    use.effPlayer = player;
                    use.InCreaseEffCount();

                    m_dictEff.Add(effect.strEffectID, use);
                }
            }
        }

        /// <summary>
        /// This casts every non-null tracked player to AbstractVisual.EffectPlayer. A player of
        /// another type would throw here.
        /// </summary>
        public void DoScale(int new_scale)
        {
            foreach (var one in m_dictEff)
            {
                if (one.Value.effPlayer != null)
                    (one.Value.effPlayer as AbstractVisual.EffectPlayer).DoScale(new_scale);
            }
        }

        /// <summary>
        /// Tracking works as in DoAttachEffect, except that nFollowType is not copied. An effect
        /// that is already tracked only has its time reset, without a particle replay.
        /// </summary>
        void DoBeforeEndEffect(BuffEffect effect)
        {
            if (effect == null) return;
            var visual = EntityLogic.EffectVisual;
            if(visual != null)
            {
                BuffUseEff use = null;
                if (m_dictEff.TryGetValue(effect.strEffectID,out use))
                {
                    use.InCreaseEffCount();
                    if(use.effPlayer!=null)
                    {
                        use.effPlayer.ResetTime();
                    }
                }
                else
                {
                    // 位置，角度，受击者，遵循于地面
                    EffectPlayParam param = new EffectPlayParam();
                    param.bFollow = effect.isAttachFollow;
                    param.strEffectID = effect.strEffectID;
                    param.strFollowObj = effect.strFollowName;
                    param.RelatePos.y = effect.nDeltaY;

                    LSEffect player = visual.PlayEffect(param);

                    if (player != null)
                    {
                        player.SetAutoStop(false);
                    }

                    use = new BuffUseEff();
                    use.effPlayer = player;
                    use.InCreaseEffCount();

                    m_dictEff.Add(effect.strEffectID, use);
                }
            }
        }

        void DoEndEffect(BuffEffect effect)
        {
            if (effect == null) return;
            var visual = EntityLogic.EffectVisual;
            if(visual != null)
            {   // 位置，角度，受击者，遵循于地面
                EffectPlayParam param = new EffectPlayParam();
                param.bFollow = false;
                param.strEffectID = effect.strEffectID;
                param.strFollowObj = effect.strFollowName;
                param.RelatePos.y = effect.nDeltaY;

                visual.PlayEffect(param);
            }
        }
        
        // 移除所有附带技能vfx
        void RemoveAllAttachEffect()
        {
            // Clear runs on each entry before the dictionary is emptied, so no tracked player is
            // dropped without it.
            foreach (var one in m_dictEff)
            {
                one.Value.Clear();
            }
            
            m_dictEff.Clear();
        }

        /// <summary>
        /// Only effects held in m_dictEff are shown or hidden; start and end effects are never
        /// tracked and stay as they are.
        /// </summary>
        public void SetActiveAllAttachEffect(bool isActive)
        {
            foreach (var one in m_dictEff)
            {
                if (one.Value.effPlayer != null)
                    (one.Value.effPlayer as AbstractVisual.EffectPlayer).SetEffectHideOrShow(isActive);
            }
        }
        
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_EffectVisual) {

                var orig_other = other as LSBuff_EffectVisual;

                // A null source dictionary makes this one null too. Otherwise an existing or new
                // dictionary is passed with the source to BattleLogicExtension.Overwrite.
                if (orig_other.m_dictEff == null) {
                	m_dictEff = null;
                }else {
                	if (m_dictEff == null) m_dictEff = new System.Collections.Generic.Dictionary<string, BuffUseEff>();
                	BattleLogicExtension.Overwrite(m_dictEff, orig_other.m_dictEff);
                }
                // The countdown fields are copied as well, so the copy resumes the before-end step
                // at the same update count and latch state.
                this.curStartTime = orig_other.curStartTime;
                this.nBeforeEndTime = orig_other.nBeforeEndTime;
                this.bHasShowBeforeEndEffect = orig_other.bHasShowBeforeEndEffect;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);

        }

        private System.Collections.Generic.Dictionary<string, BuffUseEff> m_dictEff = new System.Collections.Generic.Dictionary<string, BuffUseEff>();
    };
}
