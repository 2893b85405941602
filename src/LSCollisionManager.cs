/*
 * Groups colliders by camp, runs the per-frame collision sweep, and turns trigger contacts into
 * damage. Register puts an owner's box into the LSCollisionCamp for its Camp and creates that camp
 * on first use. Update drives each camp's CheckCollide and CheckSameCampCollide, then runs the
 * damage justicer's own Update. OnTriggerEnter passes a contact through a chain of ordered
 * rejections, then either queues delayed damage or hands an LSHitContext to
 * LSDamageJusticer.DoCollisonDamage. Overwrite and VerifyOverwrite copy or compare the camp table
 * and the justicer against another instance for snapshot state.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;
using GFramework;
using Lockstep;

namespace BattleLogic
{
    /// <summary>
    /// Snapshot state is the camp dictionary and the damage justicer. The visual hook is excluded
    /// and is never touched by Overwrite, so each instance keeps its own.
    /// </summary>
    [Snapshot]
    public class LSCollisionManager : LSBase_Entity
    {
        // 碰撞阵营
        public Dictionary<int, LSCollisionCamp> DictCollideCamps => dictCollideCamps;

        /// <summary>
        /// Register, Unregister and SetCollisionEnable forward whatever value is set at the moment
        /// of the call, so set it before registering colliders if the camps are meant to receive
        /// it.
        /// </summary>
        public ILSCollsionVisual Visual
        {
            set { visual = value; }
            get { return visual; }
        }

        /// <summary>
        /// Keyed by LSEntity.Camp, with one LSCollisionCamp per camp value. Register creates
        /// entries lazily and Unregister never removes them, so a camp emptied of colliders still
        /// takes part in every Update sweep until Clear.
        /// </summary>
        protected Dictionary<int, LSCollisionCamp> dictCollideCamps = new Dictionary<int, LSCollisionCamp>();
        /// <summary>
        /// Neither Overwrite nor VerifyOverwrite reads or writes this field.
        /// </summary>
        [IgnoreSnapshotAttribute]
        private ILSCollsionVisual visual;
        
        /// <summary>
        /// Only the world constructor creates this and plugs it into the message pipe. The
        /// parameterless constructor leaves it null.
        /// </summary>
        private LSDamageJusticer damageJusticer;

        /// <summary>
        /// Overwrite must fill damageJusticer before Update, OnTriggerEnter or the damage helpers
        /// are called on an instance built this way.
        /// </summary>
        public LSCollisionManager()
        {
        }

        public LSCollisionManager(LSEntityWorld entityWorld) : base(entityWorld)
        {
            damageJusticer = new LSDamageJusticer(entityWorld);
            PlugInMsgPipe(damageJusticer);    // 挂上 damageJusticer
        }

        /// <summary>
        /// 注册碰撞器
        /// </summary>
        /// <param name="ower">owner</param>
        /// <param name="box">碰撞盒</param>
        /// <param name="type">碰撞盒类型</param>
        public virtual void Register(LSEntity ower, LSBox box, LSCollideBoxType type)
        {
            // Finds the camp for the owner's Camp or creates it. Example: the first entity with
            // Camp 2 creates camp 2, and later Camp 2 entities reuse it.
            LSCollisionCamp oCamp = null;

            // 根据碰撞器阵营来放在碰撞器，同阵营是不会发生碰撞的
            if (!dictCollideCamps.TryGetValue(ower.Camp, out LSCollisionCamp camp))
            {
                oCamp = new LSCollisionCamp(EntityWorld, ower.Camp);
                dictCollideCamps.Add(ower.Camp, oCamp);
            }
            else
            {
                oCamp = camp;
            }

            oCamp.Register(ower, box, type,visual);
            // Every new collider is switched off straight after registration, so it takes part in
            // nothing until SetCollisionEnable(entity, true) is called.
            oCamp.SetEnable(ower, false, visual);

            // 初始时碰撞器为关闭的
        }

        /// <summary>
        /// 反注册碰撞器
        /// </summary>
        /// <param name="owner">碰撞器所有者</param>
        public virtual void Unregister(LSEntity owner)
        {
            // An owner whose camp was never registered is silently ignored.
            if (dictCollideCamps.TryGetValue(owner.Camp, out LSCollisionCamp camp))
            {
                LSCollisionCamp oCamp = camp;
                oCamp.Unregister(owner,visual);
            }
        }

        public virtual void Update()
        {
            // Visits every ordered pair of camps, including each camp paired with itself.
            // Different camps go through CheckCollide, so with camps 1 and 2 both 1→2 and 2→1 are
            // checked. A camp paired with itself goes through CheckSameCampCollide. A Register
            // that adds a new camp must not happen during this sweep, because Dictionary
            // enumerators throw InvalidOperationException on MoveNext after the dictionary
            // changes.
            var enumerator = dictCollideCamps.GetEnumerator();
            while (enumerator.MoveNext())
            {
                int nKey = enumerator.Current.Key;
                LSCollisionCamp oCampThis = enumerator.Current.Value;
                var enumeratorThis = dictCollideCamps.GetEnumerator();

                while (enumeratorThis.MoveNext())
                {
                    if (nKey != enumeratorThis.Current.Key)
                    {
                        LSCollisionCamp oCampThat = enumeratorThis.Current.Value;
                        // A failure in one cross-camp check is logged and the sweep moves on to
                        // the next pair. Same-camp checks have no such guard, so an exception
                        // there leaves Update and skips damageJusticer.Update.
                        try
                        {
                            oCampThis.CheckCollide(oCampThat, false);
                        }
                        catch (Exception e)
                        {
                            LSLog.LogException(e);
                        }
                    }
                    else
                    {
                        LSCollisionCamp oCampThat = enumeratorThis.Current.Value;
                        oCampThis.CheckSameCampCollide(oCampThat);
                    }
                }
            }

            // 校验计算伤害
            damageJusticer.Update();
        }

        /// <summary>
        /// 碰撞器碰撞处理
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="target"></param>
        /// <param name="attackerBox">攻击盒位置用于计算特效播放位置</param>
        public virtual bool OnTriggerEnter(LSEntity attacker, LSEntity target, LSBox attackerBox)
        {
            // Returns true when the contact was handled (special-cased, queued or passed to the
            // justicer) and false when it was rejected. The checks below run in order, and the
            // first one that matches decides the result.
            if (attacker == null || target == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format($" attacker  or  target  Null ! --- Return False !"), EntityWorld, GameLogModule.lockstep);
                }
                return false;
            }

            LSHitContext hitContext;

            // A trapped target hit by an ally camp adds the attacker to the target's hurt list and
            // plays the frozen-hit effect on the target. It then returns true without going
            // through the damage justicer.
            if (target != null && target.Behavior.InTrappedForHelp)
            {
                if (BattleInfoDefine.IsAllyCamp((eCampKind)target.Camp, (eCampKind)attacker.Camp))
                {
                    LSHitContext result = new LSHitContext
                    {
                        attacker = attacker,
                        attackerGuid = attacker.PlayerGUID,
                        target = target,
                        damageData = attacker.Attribute.DamageData,
                    };
                    result.target.MulDamageComp.AddToHurtList(attacker, ref result.damageData);

                    // The hit point is the avatar's chest when an avatar exists, otherwise the
                    // visual's position.
                    result.vecHitPos = target.Avatar == null ? target.Visual.GetU3DPos() : target.Avatar.GetChestPos();
                    // The hit point shifts 0.3 toward the target's facing direction. For example,
                    // x 5.0 becomes 5.3 facing right and 4.7 facing left.
                    result.vecHitPos.x += result.target.Transform.FaceRight ? 0.3f : -0.3f;
                    result.attackerBoxCenter = attackerBox._center;
                    SEffectPlay data = SEffectPlay.Clear;
                    data.strEffectID = GlobleDefine.FrozenHitEffID;
                    target.EffectVisual.PlayEffect(ref data);
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("target != null && target.Behavior.InTrappedForHelp", EntityWorld, GameLogModule.lockstep);
                    }
                    return true;
                }
            }

            // A missile hitting a launcher with the same owner counts only when the launch's
            // secondary config sets m_bMissileCanPower. It is then sent to the target's own buffs
            // as BeHitFromObj, and this method deals no damage.
            if (attacker.IsMissile && target.IsMissileLauncher)
            {
                if (attacker.Owner != null && target.Owner != null && target.Owner == attacker.Owner)
                {
                    LSMissileBehavior behavior = attacker.Behavior as LSMissileBehavior;
                    if (behavior != null && behavior.MissileLaunch?.m_oSecondary != null && behavior.MissileLaunch.m_oSecondary.m_bMissileCanPower)
                    {
                        //如果发射者是玩家的召唤物的子弹，击中玩家的能量（产生能量，技能CD技能）
                        {
                            LSHitContext result = new LSHitContext
                            {
                                attacker = attacker,
                                attackerGuid = attacker.PlayerGUID,
                                target = target,
                                damageData = attacker.Attribute.DamageData,
                            };

                            target.ProcessMsg((uint)eMecanimEvent.BeHitFromObj, result, MsgDispatchDir.ToSelfBuff);
                            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug("attacker.IsMissile && target.IsMissileLauncher", EntityWorld, GameLogModule.lockstep);
                            }
                            return true;
                        }
                    }
                }
            }

            // When the launcher is the attacker, a contact while it is already auto-aiming stops
            // auto-aim and is rejected. Any other contact starts auto-aim and goes on to the
            // remaining checks.
            if (attacker.IsMissileLauncher)
            {
                if (attacker.Behavior != null && attacker.Behavior.IsInMissileAutoAimState())
                {
                    attacker.ProcessMsg((uint)eMecanimEvent.StopMissileAutoAim, MsgDispatchDir.ToSelfBuff);

                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format($"IsInMissileAutoAimState --- Return False ! "), EntityWorld, GameLogModule.lockstep);
                    }
                    return false;
                }

                attacker.ProcessMsg((uint)eMecanimEvent.StartMissileAutoAim, MsgDispatchDir.ToSelfBuff);
            }

            // Behavior is cast to LSMissileBehavior with no check on the cast result, so a missile
            // entity's Behavior is expected to be of that type.
            if (attacker.IsMissile)
            {
                if (attacker.Behavior != null)
                {
                    var msMissileLaunch = (attacker.Behavior as LSMissileBehavior).MissileLaunch;
                    // With m_bAttackSelf off, a target whose nonzero PlayerGUID equals the
                    // missile's own GUID or its owner's GUID is rejected. A target with PlayerGUID
                    // 0 always passes this filter.
                    if (msMissileLaunch != null && !msMissileLaunch.m_bAttackSelf)
                    {
                        //如果子弹不攻击自己，攻击到自己，直接返回
                        if (target.PlayerGUID != 0 &&
                            (attacker.PlayerGUID == target.PlayerGUID ||
                             (attacker.Owner != null && attacker.Owner.PlayerGUID == target.PlayerGUID)))
                        {
                            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(string.Format($"IsMissile  bAttackSelf --- Return False !"), EntityWorld, GameLogModule.lockstep);
                            }
                            return false;
                        }
                    }
                }

                if (attacker.Behavior != null && attacker.Behavior.IsInMissileAutoAimState())
                {
                    var msMissileLaunch = (attacker.Behavior as LSMissileBehavior).MissileLaunch;
                    // A Cut-type missile that is auto-aiming may hit only its current traceTarget,
                    // and contacts with anything else are rejected. A null MissileParam lets any
                    // target through.
                    if (msMissileLaunch != null && msMissileLaunch.m_emAutoAimAttackType == eAutoAimAttackType.Cut)
                    {
                        var param = (attacker.Behavior as LSMissileBehavior).MissileParam;
                        if (param != null && param.traceTarget != target)
                        {
                            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                            {
                                game.DebugLogger.LogDebug(string.Format($"param.traceTarget != target --- Return False !"), EntityWorld, GameLogModule.lockstep);
                            }
                            return false;
                        }
                    }
                }
            }

            var damageData = attacker.Attribute.DamageData;

            // A breakable item is rejected only when the attacking skill id and the template's
            // nHurtedSkillId are both nonzero and differ. Example: skill 5 against nHurtedSkillId
            // 7 is rejected, while skill 0 or nHurtedSkillId 0 lets the hit through.
            if (target.IsBrokenItem)
            {
                int attackSkillId = attacker.Attribute.DamageData.nSkillID;
                var temp = DataLayer.Instance.entityTempData.GetEntityTempByID(target.TemplateID);
                if (temp != null)
                {
                    var tplData = temp as BrokenTplData;
                    if (attackSkillId != 0 && attackSkillId != tplData.nHurtedSkillId &&
                        tplData.nHurtedSkillId != 0)
                    {
                        if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format($"attackSkillId --- Return False !"), EntityWorld, GameLogModule.lockstep);
                        }
                        return false;
                    }
                }
            }

            if (damageData.sAttackPower == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format($"sAttackPower = null --- Return False !"), EntityWorld, GameLogModule.lockstep);
                }
                return false;
            }

            // Camps that CanHitByCamp rules out still get through when the attack heals
            // (nHealWeight > 0) or carries a buff of stone kind, as found by CheckHasBuff.
            if (!BattleInfoDefine.CanHitByCamp((eCampKind)target.Camp, (eCampKind)attacker.Camp))
            {
                if (attacker.Attribute.DamageData.sAttackPower.nHealWeight <= 0 &&
                    !CheckHasBuff(attacker.Attribute.DamageData))
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format($"sAttackPower.nHealWeight --- Return False !"), EntityWorld, GameLogModule.lockstep);
                    }
                    return false;
                }
            }

            hitContext = new LSHitContext();
            hitContext.damageData = damageData;

            // A delayed hit is only queued here. The target's hit-delay list keeps the damage data
            // and the attacker's hurt list records the target. The method then returns true
            // without calling the justicer.
            if (hitContext.damageData.nHitDelayFrame > 0)
            {
                target.MulDamageComp.AddToHitDelayList(attacker, ref hitContext.damageData);
                attacker.EntityHurtList.AddHurtList(target);
            }
            else
            {
                hitContext.attacker = attacker;
                hitContext.attackerGuid = attacker.PlayerGUID;
                hitContext.target = target;
                // Unlike the other hit paths, this hit point gets no facing-based 0.3 shift. The
                // target's hurt list is also not updated on this path.
                hitContext.vecHitPos = target.Avatar == null ? target.Visual.GetU3DPos() : target.Avatar.GetChestPos();
                hitContext.attackerBoxCenter = attackerBox._center;

                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, attacker, "DoCollisonDamage OnTriggerEnter");
                }
                
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("DoCollisonDamage HitContext:{0}", hitContext.LogString()), EntityWorld, GameLogModule.lockstep);
                }
                
                // This path passes true, while DoDamagerOnCount and DoHitDelayDamager pass false
                // for the same parameter.
                damageJusticer.DoCollisonDamage(hitContext, true);
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any buff id maps to a template of kind OBJ_STONE. Ids with no
        /// template are skipped, and an empty list gives false.
        /// </summary>
        private bool CheckHasBuff(LSDamageData damageData)
        {
            for (int i = 0; i < damageData.BuffIDList.Count; i++)
            {
                BuffTemplateData buffTemplateData = DataLayer.Instance.buffTemplateData;
                BuffTemplate buffTemplate = buffTemplateData.GetBuffTemp(damageData.BuffIDList[i]);
                if (buffTemplate != null)
                {
                    if (buffTemplate.ebuffKind == eBuffKind.OBJ_STONE)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends caller-supplied damage data straight to the justicer, with none of
        /// OnTriggerEnter's filters and no hurt-list entry. attackerGuid comes from BuddyID rather
        /// than PlayerGUID. attacker must be non-null because it is dereferenced directly.
        /// </summary>
        public void DoDamagerOnCount(LSEntity attacker, LSEntity target, ref LSDamageData sDamageData)
        {
            LSHitContext result = new LSHitContext
            {
                damageData = sDamageData,
                attacker = attacker,
                attackerGuid = attacker.BuddyID,
                target = target,
            };
            result.vecHitPos = target.Avatar == null ? target.Visual.GetU3DPos() : target.Avatar.GetChestPos();
            result.vecHitPos.x += result.target.Transform.FaceRight ? 0.3f : -0.3f;

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, attacker, "DoDamagerOnCount DoCollisonDamage");
            }
            
            damageJusticer.DoCollisonDamage(result, false);
        }

        /// <summary>
        /// 处理伤害
        /// </summary>
        /// <param name="attacker"></param>
        /// <param name="target"></param>
        /// <param name="sDamageData"></param>
        public virtual void DoHitDelayDamager(LSEntity attacker, LSEntity target, ref LSDamageData sDamageData)
        {
            // Adds the attacker to the target's hurt list before the rest of the context is filled
            // in. The attackerGuid assignment is skipped for a null attacker, so attackerGuid
            // keeps its default value.
            LSHitContext result = new LSHitContext
            {
                damageData = sDamageData,
            };
            target.MulDamageComp.AddToHurtList(attacker, ref result.damageData);

            result.attacker = attacker;
            if (result.attacker != null) 
            	result.attackerGuid = result.attacker.BuddyID;
            result.target = target;
            result.vecHitPos = target.Avatar == null ? target.Visual.GetU3DPos() : target.Avatar.GetChestPos();
            result.vecHitPos.x += result.target.Transform.FaceRight ? 0.3f : -0.3f;

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, attacker, "DoHitDelayDamager DoCollisonDamage");
            }
            
            damageJusticer.DoCollisonDamage(result, false);
        }

        /// <summary>
        /// This setter and the three below it forward to the entity's camp, and they do nothing for
        /// an entity whose camp was never registered.
        /// </summary>
        public void SetCollisionEnable(LSEntity entity, bool enbale)
        {
            if (dictCollideCamps.TryGetValue(entity.Camp, out LSCollisionCamp camp))
            {
                camp.SetEnable(entity, enbale, visual);
            }
        }

        public void SetColliderInPredict(LSEntity entity, bool isInPredict)
        {
            if (dictCollideCamps.TryGetValue(entity.Camp, out LSCollisionCamp camp))
            {
                camp.SetInPredict(entity, isInPredict);
            }
        }

        public void ClearCollisionHurtList(LSEntity entity)
        {
            if (dictCollideCamps.TryGetValue(entity.Camp, out LSCollisionCamp camp))
            {
                camp.ClearCollisionHurtList(entity);
            }
        }

        public void SetCollideeEnable(LSEntity entity, bool enbale)
        {
            if (dictCollideCamps.TryGetValue(entity.Camp, out LSCollisionCamp camp))
            {
                camp.SetCollideeEnable(entity, enbale);
            }
        }

        /// <summary>
        /// Drops every camp and destroys the justicer but keeps the reference to it, so any later
        /// Update uses that destroyed instance.
        /// </summary>
        public void Clear()
        {
            dictCollideCamps.Clear();
            damageJusticer.Destroy();
        }

        public override void Destroy()
        {
            Clear();
            base.Destroy();
        }

        /// <summary>
        /// Compares this instance with another for snapshot consistency and pushes each mismatch to
        /// OverwriteManager under a path such as "{path}-damageJusticer". Justicers of different
        /// runtime types are reported without comparing their contents. When the argument is not an
        /// LSCollisionManager, only the base check runs.
        /// </summary>
        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            if (other is LSCollisionManager)
            {
                LSCollisionManager otherObj = other as LSCollisionManager;

                if (dictCollideCamps == null)
                {
                    if (otherObj.dictCollideCamps != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-dictCollideCamps", "null", "not null");
                }
                else
                {
                    dictCollideCamps.VerifyOverwrite($"{path}-dictCollideCamps", otherObj.dictCollideCamps);
                }
                
                
                if (damageJusticer == null)
                {
                    if (otherObj.damageJusticer != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-damageJusticer", "null", "not null");
                }
                else
                {
                    if (otherObj.damageJusticer == null)
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-damageJusticer", "not null", "null");
                    }
                    else if (damageJusticer.GetType() != otherObj.damageJusticer.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-damageJusticer", "type:"+damageJusticer.GetType(), "type:" + otherObj.damageJusticer.GetType());
                    }
                    else
                    {
                        damageJusticer.VerifyOverwrite($"{path}-damageJusticer", otherObj.damageJusticer);
                    }
                }
            }

            base.VerifyOverwrite(path, other);
        }

        /// <summary>
        /// When HasOverwrite() is true, this does nothing at all, including the base and custom
        /// steps. Otherwise it mirrors the other instance's camps and justicer, reusing existing
        /// objects where they exist.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (this.HasOverwrite()) return;
            
            if (other is LSCollisionManager)
            {
                LSCollisionManager otherObj = other as LSCollisionManager;

                if (otherObj.dictCollideCamps == null)
                {
                    dictCollideCamps = null;
                }
                else
                {
                    if (dictCollideCamps == null)
                        dictCollideCamps = new Dictionary<int, LSCollisionCamp>();
                    dictCollideCamps.Overwrite(otherObj.dictCollideCamps);
                }
                
                if (otherObj.damageJusticer == null)
                {
                    damageJusticer = null;
                }
                else
                {
                    // A justicer created here uses the parameterless constructor and is not passed
                    // to PlugInMsgPipe, unlike the one the world constructor makes.
                    if (damageJusticer == null)
                        damageJusticer = new LSDamageJusticer();
                    damageJusticer.Overwrite(otherObj.damageJusticer);
                }
            }
            
            base.Overwrite(other);
            // Overwrite_Custom runs last, after this class's fields and the base state have been
            // copied.
            Overwrite_Custom(other);
        }
    }
}
