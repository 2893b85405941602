/*
 * Tracks a skill that holds several charges. A cast spends one charge and starts two timers: the
 * recharge cooldown and a short cast-interval lock. Update counts all running timers down by one
 * tick per call. Each time the recharge timer runs out it restores one charge, and while charges
 * remain below the maximum the next Update starts it again, so charges refill one at a time.
 * CheckFinalUsable runs after every change to charges or timers. StartInitCoolDown reads the
 * charge count and timings from the level config and starts with the initial cooldown running.
 */
namespace BattleLogic
{
    public class LSChargeActiveSkill : LSActiveSkill
    {
        /// <summary>
        /// Charges available right now; IsCoolDownUseable is true while this is above zero.
        /// </summary>
        private int m_nValidChargeTimes = 0;
        /// <summary>
        /// Maximum charge count from config; recharging adds charges only while the available count
        /// is below it.
        /// </summary>
        private int m_nChargeTimes = 0;
        /// <summary>
        /// Remaining ticks of the cast-interval lock, decremented in Update and reported by
        /// GetCurCastIntervalTime.
        /// </summary>
        private int m_nCastCDTime = 0;

        public LSChargeActiveSkill(LSEntityWorld entityWorld) : base(entityWorld)
        {
            
        }

        /// <summary>
        /// Copies charge state from another instance after the base copy; data is cast with as, so
        /// it must be an LSChargeActiveSkill or the field reads fail on null.
        /// </summary>
        public override void OverrideData(LSBaseSkill data)
        {
            base.OverrideData(data);
            LSChargeActiveSkill skill = data as LSChargeActiveSkill;
            this.m_nValidChargeTimes = skill.m_nValidChargeTimes;
            this.m_nChargeTimes = skill.m_nChargeTimes;
            this.m_nCastCDTime = skill.m_nCastCDTime;
        }

        public override int GetCurCastIntervalTime()
        {
            return m_nCastCDTime;
        }

        /// <summary>
        /// Only the charge count decides this; a running recharge timer does not block casting
        /// while one charge is left.
        /// </summary>
        public override bool IsCoolDownUseable()
        {
            return (m_nValidChargeTimes > 0);
        }

        /// <summary>
        /// 进入cd状态
        /// </summary>
        public override void StartCoolDown()
        {
            // Example: with 3 of 3 charges a cast leaves 2 and starts the recharge; a second cast
            // during that recharge leaves 1, and BeginCoolDown returns early because the timer is
            // already running.
            m_nValidChargeTimes--;
            BeginCoolDown();
            StartCastIntervalCD();
        }

        /// <summary>
        /// 进入释放间隔时间
        /// </summary>
        public void StartCastIntervalCD()
        {
            BeginCastIntervalCD();
        }

        /// <summary>
        /// Starts the recharge timer at the length from GetCoolDownTime(true); a timer already
        /// running is left alone, so only one recharge is in progress at a time.
        /// </summary>
        public void BeginCoolDown()
        {
            if (IsInCD)
                return;

            m_nCurrCoolDownTime = GetCoolDownTime(true) ;
            IsInCD = true;
            CheckFinalUsable();
        }

        /// <summary>
        /// Starts the cast-interval lock from the configured interval unless a lock is already
        /// running.
        /// </summary>
        public void BeginCastIntervalCD()
        {
            if (this.m_bInCastIntervalCD)
                return;

            m_nCastCDTime = GetCastInterCDTime();
            m_bInCastIntervalCD = true;
            CheckFinalUsable();
        }

        public int GetCastInterCDTime()
        {
            return this.m_nCastIntervalCDTime.Value;
        }

        /// <summary>
        /// 冷却结束后 瞬间恢复到最大时间
        /// </summary>
        public void ResetEndCoolDown()
        {
            // Refills every charge at once and clears the recharge timer.
            m_nValidChargeTimes = m_nChargeTimes;
            m_nCurrCoolDownTime = 0;
            IsInCD = false;

            CheckFinalUsable();

            //进入CD
            if (m_nValidChargeTimes < m_nChargeTimes)
                BeginCoolDown();
        }
        /// <summary>
        /// Runs when the recharge timer expires: adds one charge, capped at the maximum, and clears
        /// the timer. Restarting the timer for the next missing charge is left to Update.
        /// </summary>
        public override void EndCoolDown()
        {
            if (m_nValidChargeTimes < m_nChargeTimes)
                m_nValidChargeTimes++;
            
            m_nCurrCoolDownTime = 0;
            IsInCD = false;
            CheckFinalUsable();
        }

        public void EndCastIntervalCD()
        {
            m_nCastCDTime = 0;
            m_bInCastIntervalCD = false;
            CheckFinalUsable();
        }

        /// <summary>
        /// With level data present, this builds the recharge, cast-interval and initial cooldown
        /// values from config, fills all charges and zeroes the mana and rage costs. The cast
        /// interval passes LS_THOUSAND_RATE to FrameCast where the others pass 0. In every case the
        /// initial cooldown then runs as the recharge timer, and the cast-interval lock is cleared.
        /// </summary>
        protected override void StartInitCoolDown()
        {
            if (LeveBaseData != null)
            {
                m_nDecreaseCD = new FrameCast(0, 0);

                m_nCDTime = new FrameCast(LeveBaseData.configData.m_nCD, 0);

                m_nCastIntervalCDTime = new FrameCast(LeveBaseData.configData.m_nCDInterval, LSDefine.LS_THOUSAND_RATE);

                m_nChargeTimes = LeveBaseData.configData.m_nChargeTimes;
                m_nValidChargeTimes = m_nChargeTimes;

                m_nInitCDTime = new FrameCast(LeveBaseData.configData.m_nInitCD, 0);

                m_nManaCost = 0;
                m_nRageChange = 0;

                commanderDict = null;
            }

            // Charges start full, so when this initial timer ends EndCoolDown adds nothing and
            // only clears IsInCD.
            m_nCurrCoolDownTime = GetInitCoolDownTime();
            m_nMaxCDTime = GetCoolDownTime(false);
            IsInCD = true;


            m_nCastCDTime = 0;
            m_bInCastIntervalCD = false;

            CheckFinalUsable();
        }

        public override void Update()
        {
            if (IsInCD)
            {
                m_nCurrCoolDownTime--;

                // The timer ends at zero or below, so a timer holding 1 at the start of this call
                // ends on this tick.
                if (!(m_nCurrCoolDownTime > 0))
                {
                    EndCoolDown();

                    //减冷却结算
                    bDecrease = true;
                }
            }
            else
            {
                //进入CD
                if (m_nValidChargeTimes < m_nChargeTimes)
                    BeginCoolDown();
            }

            if (IsInTrickCD)
            {
                m_nCurrTrickCoolDownTime--;

                if (!(m_nCurrTrickCoolDownTime > 0))
                {
                    // When the trick timer expires, StartCoolDown runs, which also spends a charge
                    // and starts the cast-interval lock.
                    EndTrickSkillCoolDown();

                    //冷却开始
                    StartCoolDown();
                }
            }
            if (m_bInCastIntervalCD)
            {
                m_nCastCDTime--;

                if (!(m_nCastCDTime > 0))
                {
                    EndCastIntervalCD();
                }
            }
        }

        public int GetChargeTimes()
        {
            return m_nValidChargeTimes;
        }

        /// <summary>
        /// Adds val to the remaining recharge time. With the rate type, the amount is val divided
        /// by LS_THOUSAND_RATE of GetCoolDownTime(false); the multiplication comes before the
        /// division, so integer truncation happens only once. No clamping is applied.
        /// </summary>
        public override void ResetCoolDown(GameData.GameValueType valueType, int val)
        {
            if (valueType == GameData.GameValueType.eValueTypeRateValue)
                m_nCurrCoolDownTime += val * GetCoolDownTime(false) / LSDefine.LS_THOUSAND_RATE;
            else
                m_nCurrCoolDownTime += val;
        }
        public override void  Overwrite(LSBase_Entity other)
        {
            // Each instance is overwritten once per HasOverwrite check. For another charge skill,
            // its charge state is copied before the base and custom overwrite run; other types get
            // only the base and custom steps.
            if (HasOverwrite(this))
                return;
            if (other is LSChargeActiveSkill)
            {
                var skill_Charge = other as LSChargeActiveSkill;
                this.m_nValidChargeTimes = skill_Charge.m_nValidChargeTimes;
                this.m_nChargeTimes = skill_Charge.m_nChargeTimes;
                m_nCastCDTime = (skill_Charge).m_nCastCDTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
