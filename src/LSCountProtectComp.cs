/*
 * Decides whether an entity is protected from further hits, using three tests: hit count,
 * accumulated protect points and an HP threshold. It also runs frame timers for timed protection.
 * Hit handling calls IncreaseBeHitCount and IncreaseProtectPoint, which stamp the current frame
 * index. Each Update clears the hit count, and the protect points, once LS_FRAME_RATE * 3 frames
 * pass with no newer stamp; points also wait until the entity leaves the be-hit state. Update also
 * counts down the protected, force-protected and ground-attack windows. IsInProtect combines the
 * three tests, and any test that succeeds also calls GravityComp.OnClearFloatValue. InitData picks
 * the HP threshold by battle type, and RefreshHpProtect recomputes and broadcasts it.
 */
using System;
using protocol;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class LSCountProtectComp : LSLogicComponent
    {
        /// <summary>
        /// Upper bound for m_nBeHitCount, applied by the clamp in IncreaseBeHitCount.
        /// </summary>
        private static readonly int COMBO_MAX = 999;

        /// <summary>
        /// Hits received since the last clear. IsHitCountProtect compares it with
        /// attr_protect_combo.
        /// </summary>
        private int m_nBeHitCount = 0;
        /// <summary>
        /// Frame index of the latest hit. UpdateBeHitCount measures m_nBeHitGap frames from here.
        /// </summary>
        private int m_nBeHitFrame = 0;
        // 命中次数刷新的计时
        private bool m_bHitCountTime = false;
        // 连地面受击次数
        private int m_nBeGroundAttackCount = 0;
        // 被命中后的间隔
        private readonly int m_nBeHitGap = LSDefine.LS_FRAME_RATE * 3;
        // 受击保护的计数
        private int m_nProtectedTimeLeft = 0;
        /// <summary>
        /// Frames of force protection left. When it counts down to zero, skill protection ends, HP
        /// protection is refreshed and full alpha is restored.
        /// </summary>
        private int m_nForceProtectedTimeLeft = 0;
        // 攻击招架中可连击受击保护的计数
        private int m_nCanBeAttackedByGroundAttackingTimeLeft = 0;
        // 受击保护标记
        private bool m_bIsProtect = false;
        private bool m_bIsForceProtect = false;
        /// <summary>
        /// While set, SetProtectTime and AppendProtectTime leave the protected time unchanged. A
        /// SetProtectTime call with isStandUp clears the flag but still sets no time on that call.
        /// </summary>
        private bool m_bIsBrokeProtect = false;

        // 被命中后清除的间隔
        private readonly int m_nProtectPointHitGap = LSDefine.LS_FRAME_RATE * 3;
        /// <summary>
        /// Frame index of the latest protect point gain. UpdatePointProtectTime measures
        /// m_nProtectPointHitGap frames from here.
        /// </summary>
        private int m_nPointProtectFrame = 0;
        // 受点保护刷新的计时
        private bool m_bPointProtectTime = false;

        /// <summary>
        /// Maximum protect points from the entity template, held as an int. -1 turns point
        /// protection off entirely. 0 never reports protection, yet IncreaseProtectPoint still adds
        /// points in that case.
        /// </summary>
        private int m_bPointProtectMax;

        /// <summary>
        /// HP percentage at or below which IsHpProtect reports protection. 0 turns HP protection
        /// off, and RefreshHpProtect cannot raise it again once it has reached 0.
        /// </summary>
        private int m_nHpProtectPercent = 0;

        // 当前累计的伤害
        private long m_nCurTotalDamage;
        private bool m_bBeHitDataReplace = false;   //是否用他角色的受击表现
        private bool m_bIsInSkillProtect = false;   //是否是技能中的自动保护

        public int BeHitCount
        {
            get { return m_nBeHitCount; }
        }

        public void SetBrokeProtect(bool value)
        {
            m_bIsBrokeProtect = value;
        }
        public bool GetBrokeProtect()
        {
            return m_bIsBrokeProtect;
        }

        public long PointProtectMax
        {
            get { return m_bPointProtectMax; }
        }

        public long HpProtectPercent
        {
            get { return m_nHpProtectPercent; }
        }

        public long CurTotalDamage
        {
            get { return m_nCurTotalDamage; }
        }

        public bool BeHitDataReplace
        {
            get { return m_bBeHitDataReplace; }
            set { m_bBeHitDataReplace = value; }
        }

        public bool IsInSkillProtect
        {
            get { return m_bIsInSkillProtect; }
            set { m_bIsInSkillProtect = value; }
        }

        /// <summary>
        /// Both flags are set to the argument, yet the force protection and the alpha twinkle start
        /// for m_nBoxing_ProtectTime * LS_FRAME_RATE frames even when the argument is false. For
        /// example, 2 and 30 give 60 frames.
        /// </summary>
        public void SetSkillCountProtect(bool _protect = false)
        {
            m_bIsInSkillProtect = _protect;
            m_bBeHitDataReplace = _protect;
            SetForceProtectTime(GameData.DataLayer.Instance.gameConfigData.m_nBoxing_ProtectTime * LSDefine.LS_FRAME_RATE);

            //添加效果
            Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(GameData.DataLayer.Instance.gameConfigData.m_nBoxingAlphaTwinkleID,
                Parent, 0, GameData.DataLayer.Instance.gameConfigData.m_nBoxing_ProtectTime * LSDefine.LS_FRAME_RATE);

            //防御状态受到攻击打断动作
            if (Parent.GravityComp != null)
                Parent.GravityComp.OnClearFloatValue();

        }

        #region Comp Method
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            // An entity with TemplateID 0 skips InitData, so its point maximum and HP percent stay
            // at 0 and neither test can report protection.
            if (Parent.TemplateID == 0)
                return;

            // 初始化数据
            InitData();
        }

        private void InitData()
        {
            EntityTplData oData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            m_bPointProtectMax = oData.nMaxProtectPoint;
            // The negated chain is true when the battle type is one of the six listed types;
            // CHALLENGE_BLACK is added through the OR. For any other type, m_nHpProtectPercent
            // keeps its current value, which is 0 after construction or a pool reset.
            if (!((game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_TEAM_PVP) &&
               (game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_TREASURE_BATTLE) &&
               (game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_GRANDPRIX_BATTLE) &&
               (game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_JUEWEI) &&
               (game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_OFFLINE_PVP) &&
               (game.BattleSeedData.type != (int)BATTLE_TYPE.BATTLE_TYPE_ACTIVITY_ARENA)) ||
               game.BattleSeedData.type == (int)BATTLE_TYPE.BATTLE_TYPE_CHALLENGE_BLACK
               )
            {
                // 以上模式，只有角色有保护
                if (Parent.IsCharacter)
                    m_nHpProtectPercent = 100 - DataLayer.Instance.gameConfigData.m_nHpProtectValuePvp;
                else
                    m_nHpProtectPercent = 0;
            }

            // At full HP and zero accumulated damage, the recomputation gives (100 - 30) = 70
            // again for the example above. The call also broadcasts the value, or 0 when HP
            // protection is off.
            RefreshHpProtect(0);
        }

        /// <summary>
        /// Unlike Init, this path runs InitData without checking TemplateID.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            // 初始化数据
            InitData();
        }

        /// <summary>
        /// Everything is cleared except m_bBeHitDataReplace and m_bIsInSkillProtect, which keep
        /// their values into the next use.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            m_nBeHitCount = 0;
            m_nBeHitFrame = 0;
            m_bHitCountTime = false;
            m_nBeGroundAttackCount = 0;
            m_nProtectedTimeLeft = 0;
            m_nForceProtectedTimeLeft = 0;
            m_nCanBeAttackedByGroundAttackingTimeLeft = 0;
            m_bIsProtect = false;
            m_bIsForceProtect = false;
            m_bIsBrokeProtect = false;
            m_nPointProtectFrame = 0;
            m_bPointProtectTime = false;
            m_bPointProtectMax = 0;
            m_nHpProtectPercent = 0;
            m_nCurTotalDamage = 0;
        }

        public override void Update()
        {
            base.Update();

            //每帧执行的逻辑
            UpdateBeHitCount();
            UpdateProtectTime();
            UpdatePointProtectTime();
        }
        #endregion

        #region ProtectPoint

        private void UpdatePointProtectTime()
        {
            if (m_bPointProtectTime)
            {
                // Points are cleared only after the gap has passed and the entity is not in the
                // be-hit state. Otherwise the test repeats every frame until both hold.
                if (Parent.EntityWorld.GetFrameIndex() - m_nPointProtectFrame >= m_nProtectPointHitGap)
                {
                    if (!Parent.Behavior.BeHitState) ClearPointProtect();
                }
            }
        }

        #endregion

        #region BeHit
        private void UpdateBeHitCount()
        {
            if (m_bHitCountTime)
            {
                if (Parent.EntityWorld.GetFrameIndex() - m_nBeHitFrame >= m_nBeHitGap)
                {
                    ClearBeHitCount();
                }
            }
        }

        private void UpdateProtectTime()
        {
            if (m_nProtectedTimeLeft > 0)
            {
                // The decrement that reaches zero restores full alpha. Setting the counter to zero
                // directly, as ClearProtectedTime does, skips that restore.
                m_nProtectedTimeLeft--;

                if (m_nProtectedTimeLeft <= 0)
                {
                    Parent.Visual.SetRendererMaterialAlpha(1f, false);
                }
            }

            if (m_nForceProtectedTimeLeft > 0)
            {
                m_nForceProtectedTimeLeft--;

                if (m_nForceProtectedTimeLeft <= 0)
                {
                    if (m_bIsInSkillProtect) m_bIsInSkillProtect = false;
                    RefreshHpProtect(0);

                    Parent.Visual.SetRendererMaterialAlpha(1f, false);
                }
            }

            if (m_nCanBeAttackedByGroundAttackingTimeLeft > 0)
            {
                m_nCanBeAttackedByGroundAttackingTimeLeft--;
            }
        }

        /// <summary>
        /// When prediction logging is on, IsPointProtect and IsHpProtect are evaluated a second
        /// time, and so can call OnClearFloatValue again. The final expression short-circuits, so
        /// the hit-count test runs only when both earlier tests are false.
        /// </summary>
        public bool IsInProtect()
        {
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                if (IsPointProtect())
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, "IsPointProtect");
                }
                if (IsHpProtect())
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, "IsHpProtect");
                }
            }

            return IsPointProtect() || IsHpProtect() || IsHitCountProtect();
        }

        public bool IsHitCountProtect()
        {
            // In the steady-weak state hit-count protection never applies.
            if (Parent.SteadyShieldComp != null && Parent.SteadyShieldComp.IsInSteadyWeakState())
            {
                return false;
            }

            if ( Parent.Attribute != null )
            {
                if (Parent.Attribute.NeedBeHitProtect)
                {
                    // With attr_protect_combo 5, the fifth hit makes this true until the count is
                    // cleared.
                    if (m_nBeHitCount >= Parent.Attribute.GetAttr(AttrID.attr_protect_combo))
                    {
                        if (Parent.GravityComp != null)
                            Parent.GravityComp.OnClearFloatValue();

                        return true;
                    }

                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// True when max &gt; 0 and the current protect points reach it. For example, max 100 and
        /// 100 points give true, while 99 points give false.
        /// </summary>
        public bool IsPointProtect()
        {
            if (-1 == m_bPointProtectMax)
                return false;

            if ( Parent.Attribute != null && m_bPointProtectMax > 0 )
            {
                if (m_bPointProtectMax <= Parent.Attribute.GetAttr(AttrID.attr_realProtectPoint))
                {
                    if (Parent.GravityComp != null)
                        Parent.GravityComp.OnClearFloatValue();

                    return true;
                }
                return false;
            }
            return false;
        }

        public bool IsHpProtect()
        {
            if (m_nHpProtectPercent <= 0)
            {
                return false;
            }

            if (Parent.Attribute == null)
            {
                return false;
            }

            if (Parent.SteadyShieldComp != null && Parent.SteadyShieldComp.IsInSteadyWeakState())
            {
                return false;
            }

            long maxHp = Parent.Attribute.GetAttr(AttrID.attr_max_hp);
            long hp = Parent.Attribute.GetAttr(AttrID.attr_hp);
            // Integer division truncates. With maxHp 10000 and a threshold of 70, hp 7099 gives 70
            // and counts as protected, while hp 7100 gives 71 and does not.
            int hpProtect = (int)(hp * 100 / maxHp);

            if (hpProtect <= m_nHpProtectPercent)
            {
                if (Parent.GravityComp != null)
                    Parent.GravityComp.OnClearFloatValue();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the hit's final damage to m_nCurTotalDamage. Once that total, as a percentage of
        /// max HP, reaches the threshold, the threshold is recomputed: with maxHp 10000 and
        /// threshold 70, a total of 7000 triggers it. It then adds the attack's hurt protect
        /// points, unless points are off (-1), and arms the clear timer.
        /// </summary>
        public void IncreaseProtectPoint(LSHitContext lsHitContext)
        {
            if (m_nHpProtectPercent > 0)
            {
                long maxHp = Parent.Attribute.GetAttr(AttrID.attr_max_hp);
                long hp = Parent.Attribute.GetAttr(AttrID.attr_hp);
                int hpProtect = (int)(hp * 100 / maxHp);
                m_nCurTotalDamage += lsHitContext.damage.nFinalDamage;
                int addprotect = (int)(m_nCurTotalDamage * 100 / maxHp);
                //加入当前伤害计算结果后超过告警血线 重置状态表现
                if (m_nHpProtectPercent <= addprotect)
                {
                    RefreshHpProtect(lsHitContext.damage.nFinalDamage);
                }
            }

            if (-1 == m_bPointProtectMax)
                return;

            int increase = lsHitContext.damageData.sAttackPower.nHurtProtectPoint;
            int protectPoint = (int)Parent.Attribute.GetAttr(AttrID.attr_realProtectPoint);

            protectPoint += increase;

            // The new total goes into the attribute that IsPointProtect reads, so it takes effect
            // on the next check.
            Parent.Attribute.SetAttr(AttrID.attr_realProtectPoint, protectPoint);

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("add protectPoint:{0}", protectPoint));
            }

            m_nPointProtectFrame = Parent.EntityWorld.GetFrameIndex();
            m_bPointProtectTime = true;

            if (Parent.HudComp != null)
            {
                Parent.HudComp.OnProtectPointChange(protectPoint);
            }
        }

        /// <summary>
        /// Accumulated damage is reset on every call. Points, the broadcast of 0 and the HUD update
        /// happen only while the point timer is armed.
        /// </summary>
        public void ClearPointProtect()
        {
            m_nCurTotalDamage = 0;

            long maxHp = Parent.Attribute.GetAttr(AttrID.attr_max_hp);
            int hpProtect = (int)(m_nCurTotalDamage * 100 / maxHp);
            if (m_bPointProtectTime)
            {
                m_bPointProtectTime = false;
                Parent.Attribute.SetAttr(AttrID.attr_realProtectPoint, 0);
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, "clear protectPoint");
                }

                this.Broadcast(DgMsgID.LS_ENTITY_PROTECT_INFOUPDATE,
                Parent, Parent.PlayerGUID, Parent.BuddyID, 0);

                if (Parent.HudComp != null)
                {
                    Parent.HudComp.OnProtectPointChange(0);
                }
            }
        }
        #endregion
        /// <summary>
        /// The count is clamped to 0..COMBO_MAX. The frame stamp and armed flag restart the clear
        /// timer, and the new count is sent to the entity's message handlers.
        /// </summary>
        public void IncreaseBeHitCount(LSHitContext context)
        {
            m_nBeHitCount++;
            m_nBeHitCount = LMathf.Clamp(m_nBeHitCount, 0, COMBO_MAX);
            m_nBeHitFrame = Parent.EntityWorld.GetFrameIndex();
            m_bHitCountTime = true;

            Parent.ProcessMsg((int)BattleMsgID.BATTLE_MSG_INCREASE_BE_HIT_COUNT, m_nBeHitCount, context);
        }

        public void ClearBeHitCount()
        {
            // The count only rises through IncreaseBeHitCount, which arms the flag, so a disarmed
            // flag means the count is already 0.
            if (m_bHitCountTime)
            {
                m_bHitCountTime = false;
                m_nBeHitCount = 0;
            }
        }

        public void ClearBeGroundAttackCount()
        {
            m_nBeGroundAttackCount = 0;
        }

        public void ClearProtectedTime()
        {
            m_nProtectedTimeLeft = 0;
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                if (Parent.IsCharacter)
                {
                    game.DebugLogger.LogDebug(string.Format("SeatID {0}, TemplateID {1} ClearProtectedTime",
                        Parent.SeatIndex, Parent.TemplateID), Parent.EntityWorld, GameLogModule.lockstep);
                }
            }
        }

        /// <summary>
        /// Force protection and the ground-attacking window are left untouched here.
        /// </summary>
        public void Reset()
        {
            ClearProtectedTime();
            ClearBeHitCount();
            ClearBeGroundAttackCount();
            ClearPointProtect();
        }

        public void IncreaseBeGroundAttackCount()
        {
            m_nBeGroundAttackCount++;
        }

        public bool IsBeGroundAttackCountProtect()
        {
            // The ground hit count only resets through ClearBeGroundAttackCount or Reset, never by
            // a timer.
            if (m_nBeGroundAttackCount >= GameData.DataLayer.Instance.gameConfigData.m_nGroundAttackCount )
            {
                return true;
            }
            return false;
        }

        public void SetProtectTime(int nTime, bool isStandUp = false)
        {
            // Values of zero or below are ignored, and a positive value replaces the remaining
            // time rather than adding to it.
            if (nTime > 0)
            {
                if (m_bIsBrokeProtect)
                {
                    if (isStandUp)
                        m_bIsBrokeProtect = false;
                    return;
                }
                m_nProtectedTimeLeft = nTime;
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    if (Parent.IsCharacter)
                    {
                        game.DebugLogger.LogDebug(string.Format("SeatID {0}, TemplateID {1} SetProtectTime={2}",
                            Parent.SeatIndex, Parent.TemplateID, m_nProtectedTimeLeft), Parent.EntityWorld, GameLogModule.lockstep);
                    }
                }
            }
        }

        public void AppendProtectTime(int nTime)
        {
            // Unlike SetProtectTime, this adds any value, negative included, and never clears the
            // broken-protect flag.
            if (m_bIsBrokeProtect)
                return;

            m_nProtectedTimeLeft += nTime;
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                if (Parent.IsCharacter)
                {
                    game.DebugLogger.LogDebug(string.Format("SeatID {0}, TemplateID {1} AppendProtectTime={2}",
                        Parent.SeatIndex, Parent.TemplateID, m_nProtectedTimeLeft), Parent.EntityWorld, GameLogModule.lockstep);
                }
            }
        }

        public bool IsInProtectedTime()
        {
            return m_nProtectedTimeLeft > 0;
        }

        public void SetCanBeAttackByGroundAttackingTime(int nTime)
        {
            m_nCanBeAttackedByGroundAttackingTimeLeft = nTime;
        }

        public void AppendCanBeAttackByGroundAttackingTime(int nTime)
        {
            m_nCanBeAttackedByGroundAttackingTimeLeft += nTime;
        }

        public bool ButCanBeAttackByGroundAttacking()
        {
            // True while window frames remain. UpdateProtectTime lowers the count by one per
            // frame.
            return m_nCanBeAttackedByGroundAttackingTimeLeft > 0 ? true : false;
        }

        public void SetForceProtectTime(int nTime)
        {
            // Replaces the remaining time. Setting 0 ends force protection without the expiry
            // steps in UpdateProtectTime, because those run only on a decrement that reaches zero.
            m_nForceProtectedTimeLeft = nTime;
            //protect entity search log
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("SetForceProtectTime :{0}({1})",
                    m_nForceProtectedTimeLeft, Parent.BuddyID), Parent.EntityWorld, GameLogModule.lockstep);
            }
        }
        /// <summary>
        /// 清除空中结算保护
        /// </summary>
        public void ClearAirForceProtect()
        {
            // Only shortens: with LS_FRAME_RATE 30, 90 remaining frames become 30 with a 30-frame
            // twinkle, while 20 remaining frames are left as they are.
            if (m_nForceProtectedTimeLeft > LSDefine.LS_FRAME_RATE)
            {
                Parent.CountProtectComp.SetForceProtectTime(LSDefine.LS_FRAME_RATE);
                Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(
                GameData.DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, Parent, 0, LSDefine.LS_FRAME_RATE);
            }
        }

        public void AppendForceProtectTime(int nTime)
        {
            m_nForceProtectedTimeLeft += nTime;
            //protect entity search log
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("AppendForceProtectTime :{0}({1})",
                    m_nForceProtectedTimeLeft, Parent.BuddyID), Parent.EntityWorld, GameLogModule.lockstep);
            }
        }

        public bool IsInForceProtectedTime()
        {
            return m_nForceProtectedTimeLeft > 0;
        }

        public void SetProtect(bool bProtect)
        {
            m_bIsProtect = bProtect;
        }


        /// <summary>
        /// Recomputes the threshold as (hp - damage + accumulated damage) * 100 / maxHp minus the
        /// config value, clamped at 0. For example, maxHp 10000, hp 8000, damage 1000, accumulated
        /// 1000 and config 30 give 80 - 30 = 50.
        /// </summary>
        public void RefreshHpProtect(long HitContext_FinalDamage)
        {
            if (m_nHpProtectPercent > 0)
            {
                long maxHp = Parent.Attribute.GetAttr(AttrID.attr_max_hp);
                long hp = Parent.Attribute.GetAttr(AttrID.attr_hp);
                int hpProtect = (int)(hp * 100 / maxHp);
                int addprotect = (int)(m_nCurTotalDamage * 100 / maxHp);
            
                int HpProtectValuePvp = GameData.DataLayer.Instance.gameConfigData.m_nHpProtectValuePvp;
                m_nHpProtectPercent = (int) ((hp - HitContext_FinalDamage + m_nCurTotalDamage) * 100 / maxHp - HpProtectValuePvp);

                //保护状态下，血量状态为正
                if (m_nHpProtectPercent < 0)
                    m_nHpProtectPercent = 0;

                this.Broadcast(DgMsgID.LS_ENTITY_PROTECT_INFOUPDATE,
                    Parent, Parent.PlayerGUID, Parent.BuddyID, m_nHpProtectPercent);
            }
            else
            {
                // With HP protection off, 0 is broadcast so listeners see no threshold.
                this.Broadcast(DgMsgID.LS_ENTITY_PROTECT_INFOUPDATE,
                    Parent, Parent.PlayerGUID, Parent.BuddyID, 0);
            }
        }

        public bool IsProtect()
        {
            return m_bIsProtect;
        }

        /// <summary>
        /// Copies the state without the HasOverwrite guard. Unlike Overwrite, it leaves
        /// m_bIsBrokeProtect, m_bBeHitDataReplace and m_bIsInSkillProtect as they are.
        /// </summary>
        public void OverrideData(LSCountProtectComp data)
        {
            m_nBeHitCount = data.m_nBeHitCount;
            m_nBeHitFrame = data.m_nBeHitFrame;
            m_bHitCountTime = data.m_bHitCountTime;
            m_nBeGroundAttackCount = data.m_nBeGroundAttackCount;
            m_nProtectedTimeLeft = data.m_nProtectedTimeLeft;
            m_nForceProtectedTimeLeft = data.m_nForceProtectedTimeLeft;
            m_nCanBeAttackedByGroundAttackingTimeLeft = data.m_nCanBeAttackedByGroundAttackingTimeLeft;
            m_bIsProtect = data.m_bIsProtect;
            m_bIsForceProtect = data.m_bIsForceProtect;
            m_nPointProtectFrame = data.m_nPointProtectFrame;
            m_bPointProtectTime = data.m_bPointProtectTime;
            m_bPointProtectMax = data.m_bPointProtectMax;
            m_nHpProtectPercent = data.m_nHpProtectPercent;
            m_nCurTotalDamage = data.m_nCurTotalDamage;
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSCountProtectComp)
            {
                LSCountProtectComp comboComp = other as LSCountProtectComp;

                m_nBeHitCount = comboComp.m_nBeHitCount;
                m_nBeHitFrame = comboComp.m_nBeHitFrame;
                m_bHitCountTime = comboComp.m_bHitCountTime;
                m_nBeGroundAttackCount = comboComp.m_nBeGroundAttackCount;
                m_nProtectedTimeLeft = comboComp.m_nProtectedTimeLeft;
                m_nForceProtectedTimeLeft = comboComp.m_nForceProtectedTimeLeft;
                m_nCanBeAttackedByGroundAttackingTimeLeft = comboComp.m_nCanBeAttackedByGroundAttackingTimeLeft;
                m_bIsProtect = comboComp.m_bIsProtect;
                m_bIsForceProtect = comboComp.m_bIsForceProtect;
                m_bIsBrokeProtect = comboComp.m_bIsBrokeProtect;
                m_nPointProtectFrame = comboComp.m_nPointProtectFrame;
                m_bPointProtectTime = comboComp.m_bPointProtectTime;
                m_bPointProtectMax = comboComp.m_bPointProtectMax;
                m_nHpProtectPercent = comboComp.m_nHpProtectPercent;
                m_nCurTotalDamage = comboComp.m_nCurTotalDamage;
                m_bBeHitDataReplace = comboComp.m_bBeHitDataReplace;
                m_bIsInSkillProtect = comboComp.m_bIsInSkillProtect;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
