/*
 * Counts a lockstep match's fight time in frames and raises the time-out when a frame limit runs
 * out. Init derives the limit from the seed's scene type as a configured number of seconds times
 * Config.FRAME_RATE, then resets the counters and carries over time already spent in the copy.
 * Messages 221 and 222, registered by Initialized, start and stop counting. UpdateLockstep then
 * advances the elapsed count by one per tick and, once the remaining frames reach zero, stops and
 * sends message 219 to the game. With a limit of zero nothing expires and only elapsed frames are
 * counted.
 */
using GameData;
using libLockstep;
using UnityEngine;

namespace BattleLogic
{
    public class LSMatchFightTimer : LSBase
    {
        /// <summary>
        /// Gate for UpdateLockstep; set by OnBeginTiming, OnPauseTimer and Reset, and cleared when
        /// the limit runs out.
        /// </summary>
        private bool m_bInTiming = false;

        /// <summary>
        /// Fight limit in frames; zero means untimed, which sends UpdateLockstep down its
        /// elapsed-only branch.
        /// </summary>
        private int m_iMaxFightTime;
        private int m_iPassingTime;

        /// <summary>
        /// Frames left, kept as limit minus elapsed and clamped at zero by UpdateLockstep; it is
        /// only recomputed by OnBeginTiming, UpdateLockstep and Addm_MaxFightTime.
        /// </summary>
        private int m_iRemainingFightTime;

        /// <summary>
        /// Stays zero until Init runs, and the second-based getters then return 0 instead of
        /// dividing.
        /// </summary>
        private int m_iFramPerSecond;

        public LSMatchFightTimer(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// A null seed logs an error and returns before any field is touched, so the earlier limit
        /// and counters stay in place.
        /// </summary>
        public void Init(LSBattleSeedData seedData)
        {
            if (seedData == null)
            {
                LSLog.LogError("LSMatchFightTimer Init LSBattleSeed fail");
                return;
            }

            // Starting at zero makes every case that only breaks an untimed fight.
            m_iMaxFightTime = 0;
            m_iFramPerSecond = Config.FRAME_RATE;
            CopyAndSceneType copyType = (CopyAndSceneType) seedData.type;

            switch (copyType)
            {
                case CopyAndSceneType.pvm:
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.challenge_gold:
                case CopyAndSceneType.challenge_exp:
                case CopyAndSceneType.challenge_runninghero:
                case CopyAndSceneType.challenge_stone:
                case CopyAndSceneType.challenge_contest:
                case CopyAndSceneType.team_guild:
                case CopyAndSceneType.team_mythic:
                case CopyAndSceneType.team_mythic_elimit:
                case CopyAndSceneType.challenge_wudou:
                case CopyAndSceneType.stand_alone:
                case CopyAndSceneType.challenge_tower:
                case CopyAndSceneType.fiveTrial:
                case CopyAndSceneType.guildChallenge:
                case CopyAndSceneType.challenge_gold_protectMonk:
                case CopyAndSceneType.abyss:
                case CopyAndSceneType.boss_war:
                {
                    sCopyInfo copyInfo;
                    // The limit comes from the copy table's extra condition and applies only for
                    // the two time-condition kinds. For example, nTimeValue 90 at 15 frames per
                    // second gives 1350 frames.
                    dirInfo.GetPvmCopyInfo(seedData.groupID, seedData.copyID, out copyInfo);
                    sCopyItemTbl copyItemInfo = copyInfo.copyTbl;
                    eCopyExtraType extraType = copyItemInfo.extraCondData.cond;

                    if (extraType == eCopyExtraType.COPY_EXTRA_TIME_COND ||
                        extraType == eCopyExtraType.GROUP_COPY_EXTRA_TIME_COND)
                    {
                        m_iMaxFightTime = copyItemInfo.extraCondData.nTimeValue * m_iFramPerSecond;
                    }
                    else
                    {
                        m_iMaxFightTime = 0;
                    }
                    break;
                }

                // These scene types keep the zero limit set above, so they run untimed.
                case CopyAndSceneType.newbie:
                    break;

                case CopyAndSceneType.pvr:
                    break;

                case CopyAndSceneType.pvp:
                case CopyAndSceneType.tsports:
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:
                    m_iMaxFightTime = gameConfigModel.GetArenaConfigData().nFreePKMaxWarTime * m_iFramPerSecond;
                    break;

                case CopyAndSceneType.team_elimit:
                    break;

                case CopyAndSceneType.team_nightmare:
                    break;

                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                {
                    // Offline and hero-war fights take their limit from the async copy info's
                    // PassTime, counted in seconds like the other cases.
                    AsyncCopyInfo asyncCopyInfo = offlinePkData.GetAsyncCopyInfo();
                    m_iMaxFightTime = asyncCopyInfo.PassTime * m_iFramPerSecond;
                    break;
                }

                case CopyAndSceneType.kof:
                    m_iMaxFightTime = gameConfigModel.GetArenaConfigData().nArenaPKMaxWarTime * m_iFramPerSecond;
                    break;

                case CopyAndSceneType.promotion:
                    break;

                case CopyAndSceneType.prelim:
                    m_iMaxFightTime = gameConfigModel.GetArenaConfigData().nGuildPrelimMaxWarTime * m_iFramPerSecond;
                    break;

                case CopyAndSceneType.team_classic:
                    break;

                case CopyAndSceneType.unknown_region:
                    break;
                case CopyAndSceneType.moba:
                    m_iMaxFightTime = gameConfigModel.GetMobaMaxFightTime() * m_iFramPerSecond;
                    break;
            }

            // Reset must follow the switch so the remaining count starts at the new limit.
            // copyElapseTime is then added directly to the elapsed frame counter, and the
            // remaining count only reflects it after the next OnBeginTiming.
            Reset();
            AddCostTime(seedData.copyElapseTime);
        }

        /// <summary>
        /// Must run once after construction so the begin and end timing messages reach this timer.
        /// </summary>
        public void Initialized()
        {
            this.RegisterMsg(221, OnBeginTiming);
            this.RegisterMsg(222, OnEndTiming);
        }

        public override void Destroy()
        {
            Reset();
            base.Destroy();
        }

        public void Reset()
        {
            m_bInTiming = false;
            m_iPassingTime = 0;
            m_iRemainingFightTime = m_iMaxFightTime;
        }

        /// <summary>
        /// Remaining time is recomputed from limit minus elapsed so that carried-over or already
        /// counted frames are honoured. In a secret scene the timer stays stopped, while a scene
        /// with no stage info starts timing.
        /// </summary>
        public void OnBeginTiming()
        {
            m_iRemainingFightTime = m_iMaxFightTime - m_iPassingTime;

            SceneInfo sceneInfo = DataLayer.Instance.sceneConfigData.GetStageInfo(game.CurScene.SceneID);
            bool isScret = sceneInfo != null && sceneInfo.isSecretScene;
            if (isScret)
            {
                m_bInTiming = false;
            }
            else
                m_bInTiming = true;
        }

        public bool HasInTime()
        {
            return m_bInTiming;
        }

        public void OnEndTiming()
        {
            m_bInTiming = false;
        }

        /// <summary>
        /// Unpausing sets timing on without the secret-scene check that OnBeginTiming makes.
        /// </summary>
        public void OnPauseTimer(bool bPause)
        {
            m_bInTiming = !bPause;
        }

        public int GetRemainingTime()
        {
            return m_iRemainingFightTime;
        }

        /// <summary>
        /// Returns fractional seconds; for example, 1050 frames at 15 frames per second gives 70.0.
        /// </summary>
        public float GetRemainingTimeToSecond()
        {
            if (m_iFramPerSecond == 0)
                return 0;
            return ((float) m_iRemainingFightTime / (float) m_iFramPerSecond);
        }

        public int GetPassingTime()
        {
            return m_iPassingTime;
        }

        /// <summary>
        /// Integer division drops partial seconds; for example, 44 frames at 15 frames per second
        /// gives 2.
        /// </summary>
        public int GetPassingTimeToSecond()
        {
            if (m_iFramPerSecond == 0)
                return 0;
            return m_iPassingTime / m_iFramPerSecond;
        }

        public void AddCostTime(int nTimeAdd)
        {
            m_iPassingTime += nTimeAdd;
        }

        /// <summary>
        /// nTimeAdd is in frames. The broadcast carries the remaining whole seconds from before the
        /// change. For example, with a limit of 1350, 300 frames elapsed and 15 frames per second,
        /// adding 150 sends 70 and leaves 1200 frames remaining.
        /// </summary>
        public void Addm_MaxFightTime(int nTimeAdd)
        {
            m_iMaxFightTime += nTimeAdd;
            int nOldTime = m_iRemainingFightTime / m_iFramPerSecond;
            m_iRemainingFightTime = m_iMaxFightTime - m_iPassingTime;
            Broadcast(DgMsgID.MSG_LOCKSTEP_MODULE_MATCH_AddTime, nOldTime);
        }

        /// <summary>
        /// Runs once per lockstep tick, and no time passes while a scenario is active.
        /// </summary>
        public void UpdateLockstep()
        {
            if (m_bInTiming && !game.scenarioManager.IsScenarioActive())
            {
                if (m_iMaxFightTime > 0)
                {
                    m_iPassingTime++;
                    m_iRemainingFightTime = m_iMaxFightTime - m_iPassingTime;
                    // The remaining count never goes below zero, so a limit cut under the elapsed
                    // count by Addm_MaxFightTime ends the fight on the next tick.
                    if (m_iRemainingFightTime < 0)
                        m_iRemainingFightTime = 0;

                    if (m_iRemainingFightTime <= 0)
                    {
                        // Timing is switched off before the time-out is raised, so message 219 is
                        // sent only once per run of the timer.
                        m_bInTiming = false;
                        OnTimerOver();
                    }
                }
                else
                {
                    // Untimed fights count elapsed frames only while a scene exists and it is not
                    // a secret scene.
                    if (game.CurScene != null && !game.CurScene.IsScretScene)
                    {
                        m_iPassingTime++;
                    }
                }
            }
        }

        public void OnTimerOver()
        {
            // Message 219 goes to the game with no sender.
            game.ProcessGameMsg(null, 219);
        }

        /// <summary>
        /// These accessors read the DataLayer singleton on every use rather than caching it.
        /// </summary>
        private GameConfigData gameConfigModel
        {
            get { return DataLayer.Instance.gameConfigData; }
        }

        private OfflinePkModuleData offlinePkData
        {
            get { return DataLayer.Instance.officePkMouduleData; }
        }

        private SceneDirInfoData dirInfo
        {
            get { return DataLayer.Instance.sceneDirInfo; }
        }
    }
}
