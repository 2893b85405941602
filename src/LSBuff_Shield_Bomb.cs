/*
 * Turns the breaking of one shield into an area blast. While the buff is active it listens for the
 * owner's shield-disappear event. When the configured shield buff breaks, it finds enemies within
 * range, plays the configured effect, sends each enemy a bomb damage message carrying the damage
 * reported by the event, and adds a follow-up buff to each. OnInit must run first so the ids,
 * range and effect are parsed, OnEnter and OnExit pair the event subscription, and Overwrite
 * copies the parsed config for snapshots.
 */
using GameData;
using System;
using System.Collections.Generic;
using System.Linq;
using AbstractVisual;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_Shield_Bomb : LSBuffComponent
    {
        /// <summary>
        /// Only a shield-disappear event carrying this buff id sets off the blast; other shields
        /// breaking on the same owner are ignored.
        /// </summary>
        private int shield_buffid;
        private int bomb_buffid;
        private int bomb_range; // 爆炸半径
        private BuffEffect effect = new BuffEffect();

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                shield_buffid = Int32.Parse(param[0]);
                bomb_buffid = Int32.Parse(param[1]);
                // Configured in 0.1 m steps and scaled by 10000 here; e.g. "30" gives 300000,
                // which is the radius handed to FindEntitys.
                bomb_range = Int32.Parse(param[2]) * 10000; // 单位是0.1m
               
                // Everything after the first three params is rejoined with ';' so
                // BuffEffect.ParseField sees one field string, the same format the config uses.
                effect.ParseField(string.Join(";", param.Skip(3).ToArray()));
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            // 注册护盾消失的回调函数
            EntityLogic.Attribute.OnShieldDisappear += OnShieldDisappear;
        }

        public override void OnExit()
        {
            // 解除护盾消失的回调函数
            EntityLogic.Attribute.OnShieldDisappear -= OnShieldDisappear;
        }

        private void OnShieldDisappear(int buffid, int damage)
        {
            // 指定buff的护盾消失后，其他buff才爆炸
            if (shield_buffid == buffid)
            {
                // A fresh list per event; FindEntitys fills it with the owner's enemies within
                // bomb_range.
                List<LSEntity> enemyList = new List<LSEntity>();
                Parent.EntityWorld.EntitySeekHelper.FindEntitys(EntityLogic, enemyList, eLockType.enemy_en, bomb_range, 20, 20);
                for (int i = 0; i < enemyList.Count; ++i)
                {
                    LSEntity unit = enemyList[i];
                    //播放特效
                    var vs = EntityLogic.EffectVisual as LSEffectVisual;
                    if (vs != null)
                    {
                        EffectPlayParam param = new EffectPlayParam();
                        param.bFollow = false;
                        param.strEffectID = effect.strEffectID;
                        param.strFollowObj = effect.strFollowName;
                        param.RelatePos.y = effect.nDeltaY;
                        vs.PlayEffect(param);
                    }

                    //发送消息：伤害
                    DamagePerSecondParam condmg = new DamagePerSecondParam();
                    condmg.target = unit;
                    // Each enemy receives the full damage from the shield event, not a share of
                    // it.
                    condmg.damageValue = damage;
                    condmg.attackerNetID = Parent.triggerNetID;
                    condmg.isAddBySelf = Parent.bIsAddSelf;
                    condmg.buffID = Parent.buffId;
                    // Damage goes through the AddBomb game message rather than a direct attribute
                    // change.
                    game.ProcessGameMsg(EntityLogic.EntityWorld, (eGameMsg)eGameLogicMsg.AddBomb, condmg);
                   
                    // 播放buff
                    if (unit.BuffSystem != null)
                    { 
                        // 对敌方添加buff
                        SBuffAddContext addContext = new SBuffAddContext();
                        addContext.nBuffID = bomb_buffid;
                        addContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                        addContext.eTypeUse = eUseType.eType_Entity;
                        addContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                        addContext.addPath.Add((eSrcPath)eAddType.eAddType_Skill | (eSrcPath)eAddType.eAddType_Buff);
                        // The added buff is credited to the shield owner's BuddyID.
                        addContext.triggerNetID = EntityLogic.BuddyID;
                        addContext.nBufferDamage = 0;
                        addContext.nOrgAllDamage = 0;
                        addContext.defaultOverlayCount = 0;
                        addContext.nFinalDamage = 0;
                        addContext.bIsAddSelf = false;
                        unit.BuffSystem.AddBuff(addContext);
                    }
                }
            }


        }

        public override void Overwrite(LSBase_Entity other)
        {
            // Returns at once when LSBase.HasOverwrite reports this instance, which also skips the
            // base and custom copies.
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSBuff_Shield_Bomb)
            {
                var src = other as LSBuff_Shield_Bomb;

                this.shield_buffid = src.shield_buffid;
                this.bomb_buffid = src.bomb_buffid;
                this.bomb_range = src.bomb_range;
                // A null source effect is mirrored as null; otherwise an existing BuffEffect is
                // reused and overwritten from the source.
                if (src.effect == null)
                {
                    this.effect  = null;
                }
                else
                {
                    if (effect == null)
                        this.effect  = new GameData.BuffEffect();
                    this.effect.Overwrite(src.effect );
                }
            }

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
