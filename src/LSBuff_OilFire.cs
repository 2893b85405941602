/*
 * Damage-over-time buff that does nothing until the owner is hit by an attacker whose TemplateID
 * matches the configured one. That first matching hit sets active, starts a non-auto-stopping
 * visual effect and creates tickCounter. From then on, OnUpdate sends a damage message every
 * TICKTIME frames, sized as a percentage of the owner's current max HP times the stack count.
 * OnExit stops and releases the effect and drops the counter. Overwrite copies all of this state,
 * including active, so a restored snapshot resumes in the same phase.
 */
using System;
using System.Linq;
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_OilFire : LSBuffComponent
    {
        int value = 0;
        private int attacker_templateId;
        /// <summary>
        /// Used both to create and to reset tickCounter, so every interval after the first has the
        /// same length as the first.
        /// </summary>
        private readonly int TICKTIME = LSDefine.LS_FRAME_RATE; //跳动时间
        private Counter tickCounter;
        BuffEffect effect = new BuffEffect();
        LSEffect effPlayer = null;
        /// <summary>
        /// Set by the first matching hit and never cleared here, so later hits from the same
        /// attacker template do not restart the effect or the counter.
        /// </summary>
        private bool active = false;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Parameter order is attacker template ID, damage percentage, then the remaining
                // entries rejoined with semicolons and parsed as the effect description.
                attacker_templateId = int.Parse(param[0]);
                value = int.Parse(param[1]);
                effect.ParseField(string.Join(";", param.Skip(2).ToArray()));
                return;
            }
            else
            {
                throw new Exception($"buffid:{Parent.buffId} AttributeEff字段配置错误");
            }
        }


        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
            if (effPlayer != null)
            {
                effPlayer.SetAutoStop(true);
                EffectManager.Instance().RemoveEffect((EffectPlayer)effPlayer);
                effPlayer = null;
            }
            tickCounter = null;
        }

        public override void OnUpdate()
        {
            // tickCounter is null until a matching hit arrives and again after OnExit, so no
            // damage is dealt in either state.
            if (tickCounter != null)
            {
                if (tickCounter.Update())
                {
                    tickCounter.Reset(TICKTIME);
                    DamageCurHPPercentSec();
                }
            }
        }

        public override void OnBeHit(LSHitContext context)
        {
            if (!active)
            {
                if (context != null && context.attacker != null)
                {
                    if (attacker_templateId == context.attacker.TemplateID)
                    {
                        active = true;
                        LSEffectVisual effect_visual = EntityLogic.EffectVisual;
                        if (effect_visual != null)
                        {
                            EffectPlayParam param = new EffectPlayParam();
                            param.bFollow = false;
                            param.strEffectID = effect.strEffectID;
                            param.strFollowObj = effect.strFollowName;
                            param.RelatePos.y = effect.nDeltaY;
                            effPlayer = effect_visual.PlayEffect(param);
                            if (effPlayer != null)
                            {
                                effPlayer.SetAutoStop(false);
                            }
                        }
                        tickCounter = new Counter(TICKTIME);
                    }
                }
            }
        }

        //扣血
        private void DamageCurHPPercentSec()
        {
            long maxHP = EntityLogic.Attribute.GetAttr(AttrID.curMaxHP);
            // Example: maxHP 20000, value 5 and overlayCount 2 give 20000 * 5 * 2 / 100 = 2000 per
            // tick; the product is formed in long before dividing.
            long finValue = maxHP * value * Parent.overlayCount /100;
            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = finValue;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            // Damage goes out as a game message rather than being applied directly, carrying the
            // trigger's net ID and the buff ID with it.
            game.ProcessGameMsg(EntityLogic.EntityWorld,
                    (int) DgMsgID.DGMSG_ID_AI_DMGPERSECOND,
                    param);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_OilFire)
            {
                var o = other as LSBuff_OilFire;
                attacker_templateId = o.attacker_templateId;
                value = o.value;
                if (o.tickCounter == null)
                {
                    tickCounter = null;
                }
                else
                {
                    if (tickCounter == null)
                        tickCounter = new Counter();
                    tickCounter.Overwrite(o.tickCounter);
                }
                if (o.effect == null)
                {
                    effect = null;
                }
                else
                {
                    if (effect == null)
                        effect = new BuffEffect();
                    effect.Overwrite(o.effect);
                }
                active = o.active;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
