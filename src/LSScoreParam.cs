/*
 * Keeps one player's battle score statistics: combos, per-buddy damage, kills, boss kills and
 * peach pickups. A combo stays open while hits keep arriving: IncresCombo resets a countdown from
 * config, UpdateLockstep lowers it each tick, and at zero EndComBo folds the combo into the
 * maximum and total counts, keeps the best ComboRecord and sends message 94 to the player's
 * current entity. Being comboed is tracked the same way through IncresBeCombo and
 * IncresBeComboTime. Overwrite copies the full state from another instance, including the private
 * counters.
 */
using GameData;
using System.Collections.Generic;
using System;

namespace BattleLogic
{
    public class LSScoreParam : LSBase_Entity
    {
        /// <summary>
        /// Lockstep ticks left before the current combo ends; it is refreshed on every hit.
        /// </summary>
        public int m_nComboOverTime = 0;
        private bool m_bInCombo = false;
        public int nMaxBeComboTime;
        private int m_nBeComboOverTime = 0;
        private bool m_bInBeCombo = false;
        public int nMaxComboCount;
        public long nMaxComboDamage;
        public int nTotalComboCount;
        public int nTotalComboTimes;
        public int nComboKillCount;
        public int nAllKillCount;
        public int nKillCountExsecptKillSelf;
        public int nKillLittleBossCount;
        public int nKillBigBossCount;
        public int nPeachCount;
        /// <summary>
        /// Frames accumulated during the current be-combo window; EndBeComBo folds them into
        /// nMaxBeComboTime.
        /// </summary>
        private int nCurNowBeComboTime;
        public int nCurNowComboCount;
        private long nCurNowComboDamage;
        /// <summary>
        /// Used to find this player's team through EntityWorld.PlayerTeamManager when sending combo
        /// messages.
        /// </summary>
        private long playerId;

        public long nChallengeBestRecord = 0;

        public int grade = 0;
        /// <summary>
        /// The combo in progress; MaxComboRecord keeps the longest finished one.
        /// </summary>
        private ComboRecord curComboRecord = new ComboRecord();
        public ComboRecord MaxComboRecord = new ComboRecord();
        
        /// <summary>
        /// Total damage keyed by buddy guid, accumulated for the whole battle.
        /// </summary>
        public Dictionary<long, long> totalDamageNumDic = new Dictionary<long, long>();
       
        public LSScoreParam()
        {

        }

        public LSScoreParam(LSEntityWorld entityWorld, long playerGuid) : base(entityWorld)
        {
            playerId = playerGuid;
        }

        /// <summary>
        /// Be-combo fields, nMaxBeComboTime, both combo records and playerId are left as they are.
        /// </summary>
        public void ClearData()
        {
            nTotalComboCount = 0;
            nTotalComboTimes = 0;
            nCurNowComboCount = 0;
            nCurNowComboDamage = 0;
            nMaxComboDamage = 0;
            nMaxComboCount = 0;
            nComboKillCount = 0;
            nAllKillCount = 0;
            nKillCountExsecptKillSelf = 0;
            nKillBigBossCount = 0;
            nKillLittleBossCount = 0;
            grade = 0;
            nPeachCount = 0;
            m_nComboOverTime = 0;
            nChallengeBestRecord = 0;
            m_bInCombo = false;
            totalDamageNumDic.Clear();
        }

        public void UpdateLockstep()
        {
            if(m_bInCombo)
            {
                // The countdown only runs while a combo is open, so a closed combo never ends
                // twice.
                m_nComboOverTime--;      
                if(m_nComboOverTime <= 0)
                {
                    EndComBo();
                }
            }

            if(m_bInBeCombo)
            {
                m_nBeComboOverTime--;
                if(m_nBeComboOverTime <= 0)
                {
                    EndBeComBo();
                }
            }
        }

        private void EndComBo()
        {
            if(nCurNowComboCount > nMaxComboCount)
            {
                nMaxComboCount = nCurNowComboCount;
            }

            if (nCurNowComboDamage > nMaxComboDamage)
            {
                nMaxComboDamage = nCurNowComboDamage;
            }
            nTotalComboCount += nCurNowComboCount;
            nCurNowComboCount = 0;
            nCurNowComboDamage = 0;
            m_bInCombo = false;

            // CheckLastHit runs on the finished record before it is compared with the best one.
            curComboRecord.CheckLastHit();
            // The comparison is strict, so a combo that only ties the best keeps the earlier
            // record.
            if (MaxComboRecord.maxCombo < curComboRecord.maxCombo)
            {
                MaxComboRecord.Reset();
                MaxComboRecord.maxCombo = curComboRecord.maxCombo;
                MaxComboRecord.changeHeroTimes = curComboRecord.changeHeroTimes;
                // The best record is reset and then refilled from the current list, so the two
                // never share one list; this matters because curComboRecord.Reset follows.
                MaxComboRecord.comboSkillList.AddRange(curComboRecord.comboSkillList);
            }
            curComboRecord.Reset();
            
            
            // This requires the player team and its current entity to exist when a combo ends,
            // including through BattleEnd.
            EntityWorld.PlayerTeamManager.GetPlayerTeam(playerId).CurEntity.ProcessMsg(94, MsgDispatchDir.Server);
        }

        /// <summary>
        /// The first hit of a new combo counts one more combo run, and every hit refreshes the
        /// countdown. For example, with a config value of 60, hits on ticks 0 and 50 form one
        /// combo, and with no further hit the combo ends 60 ticks after tick 50.
        /// </summary>
        public void IncresCombo(LSHitContext context)
        {
            if (!m_bInCombo)
            {
                nTotalComboTimes++;
            }
            m_nComboOverTime = DataLayer.Instance.gameConfigData.m_nComboOverTime.Value;
            nCurNowComboCount++;
            m_bInCombo = true;
            curComboRecord.maxCombo++;
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug(string.Format("IncresCombo nCurNowComboCount:{0}", nCurNowComboCount), EntityWorld, GameLogModule.lockstep);
            }
            // Message 93 carries the updated hit count to the player's current entity.
            EntityWorld.PlayerTeamManager.GetPlayerTeam(playerId).CurEntity.Behavior.ProcessMsg(93, nCurNowComboCount, MsgDispatchDir.Server);
            // Only a combo's opening hit records its skill here; later skills are recorded through
            // OnEntityUseSkill while the combo is open.
            if (curComboRecord.maxCombo == 1)
            {
                ComboSkillRecord record = curComboRecord.GetSkillRecord(context.attackOwner.TemplateID, context.damageData.nSkillID);
                record.times++;
                curComboRecord.lastSkillId = context.damageData.nSkillID;
                curComboRecord.lastSkillBuddyId = context.attackOwner.TemplateID;

            }
            // The last hit's skill is updated on every hit, separately from lastSkillId.
            curComboRecord.lastHitSkillId = context.damageData.nSkillID;
        }

        /// <summary>
        /// Mirrors EndComBo for being comboed, keeping only the longest window in frames.
        /// </summary>
        private void EndBeComBo()
        {
            if(nCurNowBeComboTime > nMaxBeComboTime)
            {
                nMaxBeComboTime = nCurNowBeComboTime;
            }
            m_bInBeCombo = false;
            nCurNowBeComboTime = 0;
        }

        /// <summary>
        /// This only opens or refreshes the window; frames are added separately through
        /// IncresBeComboTime, which ignores calls once the window has closed.
        /// </summary>
        public void IncresBeCombo()
        {
            m_nBeComboOverTime = DataLayer.Instance.gameConfigData.m_nComboOverTime.Value;
            m_bInBeCombo = true;
        }
        
        public void IncresBeComboTime(int frame)
        {
            if(m_bInBeCombo)
            {
                nCurNowBeComboTime += frame;
            }
        }

        public void OnEntityUseSkill(LSEntity useEntity, int skillId)
        {
            if (m_bInCombo)
            {
                ComboSkillRecord record =  curComboRecord.GetSkillRecord(useEntity.TemplateID, skillId);
                record.times++;
                curComboRecord.lastSkillId = skillId;
                curComboRecord.lastSkillBuddyId = useEntity.TemplateID;
                
            }
        }

        public void OnEntitySwitchBrother(LSEntity useEntity)
        {
                
            if (m_bInCombo)
            {
                curComboRecord.changeHeroTimes++;
            }
        }

        /// <summary>
        /// Closes an open combo at battle end so its figures reach the maximum and total counts.
        /// </summary>
        public void BattleEnd()
        {
            if(m_bInCombo)
            {
                EndComBo();
            }

        }

        /// <summary>
        /// Per-buddy totals always grow, while combo damage grows only during an open combo.
        /// </summary>
        public void AddEntityDamageRecord(long buddyGuid, long damage)
        {
            if (m_bInCombo)
            {
                nCurNowComboDamage += damage;
            }
            if(totalDamageNumDic.ContainsKey(buddyGuid))
            {
                totalDamageNumDic[buddyGuid] += damage;
            }
            else
            {
                totalDamageNumDic.Add(buddyGuid,damage);
            }
        }

        public long GetEntityTotalDamage(long buddyGuid)
        {
            if(totalDamageNumDic.ContainsKey(buddyGuid))
            {
                return totalDamageNumDic[buddyGuid];
            }
            else
            {
                return 0L;
            }
        }

        /// <summary>
        /// Sums all buddy totals, and an empty or null dictionary gives 0.
        /// </summary>
        public long GetTotalDamage()
        {
            long totalDamage = 0;
            if (totalDamageNumDic == null)
                return totalDamage;
            foreach (KeyValuePair<long,long> kvPair in totalDamageNumDic)
                totalDamage += kvPair.Value;
            return totalDamage;
        }

        /// <summary>
        /// DEAD_NEXT_WAVE deaths count toward nAllKillCount and combo kills but not toward
        /// nKillCountExsecptKillSelf or peaches. A boss counts as either big or little, never both.
        /// </summary>
        public void OnMonsterKilled(LSEntity entity, LSEntity attacker, DeadType type = DeadType.DEAD_BY_ENEMY)
        {
            if(type != DeadType.DEAD_NEXT_WAVE)
            {
                nKillCountExsecptKillSelf++;
            }
            if(m_bInCombo)
            {
                nComboKillCount++;
            }
            nAllKillCount++;
            if(entity.Attribute.IsBoss)
            {
                if(entity.Attribute.IsBigBoss)
                {
                    nKillBigBossCount++;
                }
                else
                {
                    nKillLittleBossCount++;
                }
            }

            CheckPeachMonsterKill(entity.TemplateID, type);
        }

        /// <summary>
        /// Applies only when nPvmChallengeType is 2; a kill is counted when the template's strName
        /// equals the literal shown.
        /// </summary>
        private void CheckPeachMonsterKill(int tplID, DeadType type)
        {
            if(game.GameModel.nPvmChallengeType == 2 
                && type != DeadType.DEAD_NEXT_WAVE)
            {
                EntityTplData entityTempData = entityData.GetEntityTempByID(tplID); 
                if (entityTempData != null)
                {
                    if (entityTempData.strName.Equals("taozi"))
                    {
                        nPeachCount++;
                    }
                }
            }
        }

        private EntityTempData entityData
        {
            get { return GameData.DataLayer.Instance.entityTempData; }
        }

        /// <summary>
        /// Does nothing once LSBase.HasOverwrite reports this instance. Fields are copied only when
        /// other is an LSScoreParam, but the base and custom overwrite run in either case.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSScoreParam)
            {
                var other_ptr = other as LSScoreParam;
                this.nMaxBeComboTime = other_ptr.nMaxBeComboTime;
                this.nMaxComboCount = other_ptr.nMaxComboCount;
                this.nMaxComboDamage = other_ptr.nMaxComboDamage;
                this.nTotalComboCount = other_ptr.nTotalComboCount;
                this.nTotalComboTimes = other_ptr.nTotalComboTimes;
                this.nComboKillCount = other_ptr.nComboKillCount;
                this.nAllKillCount = other_ptr.nAllKillCount;
                this.nKillCountExsecptKillSelf = other_ptr.nKillCountExsecptKillSelf;
                this.nKillLittleBossCount = other_ptr.nKillLittleBossCount;
                this.nKillBigBossCount = other_ptr.nKillBigBossCount;
                this.nPeachCount = other_ptr.nPeachCount;
                this.nCurNowBeComboTime = other_ptr.nCurNowBeComboTime;
                this.nCurNowComboCount = other_ptr.nCurNowComboCount;
                this.nCurNowComboDamage = other_ptr.nCurNowComboDamage;
                this.m_nComboOverTime = other_ptr.m_nComboOverTime;
                this.m_bInCombo = other_ptr.m_bInCombo;
                this.m_nBeComboOverTime = other_ptr.m_nBeComboOverTime;
                this.m_bInBeCombo = other_ptr.m_bInBeCombo;
                this.nChallengeBestRecord = other_ptr.nChallengeBestRecord;
                this.grade = other_ptr.grade;
                // Nested objects are overwritten in place and created only when missing, while a
                // null on the source side is copied as null.
                if (other_ptr.curComboRecord == null)
                {
                    this.curComboRecord = null;
                }
                else
                {
                    if (this.curComboRecord == null) this.curComboRecord = new ComboRecord();
                    this.curComboRecord.Overwrite(other_ptr.curComboRecord);
                }

                if (other_ptr.MaxComboRecord == null)
                {
                    this.MaxComboRecord = null;
                }
                else
                {
                    if (this.MaxComboRecord == null) this.MaxComboRecord = new ComboRecord();
                    this.MaxComboRecord.Overwrite(other_ptr.MaxComboRecord);
                }

                if (other_ptr.totalDamageNumDic == null)
                {
                    this.totalDamageNumDic = null;
                }
                else
                {
                    // The dictionary's contents are replaced through GameDataExtension.Overwrite,
                    // and the instance is not shared with the source.
                    if (this.totalDamageNumDic == null) this.totalDamageNumDic = new global::System.Collections.Generic.Dictionary<global::System.Int64, global::System.Int64>();
                    GameData.GameDataExtension.Overwrite(this.totalDamageNumDic, other_ptr.totalDamageNumDic);
                }

                this.playerId = other_ptr.playerId;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
