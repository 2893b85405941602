/*
 * For guide and create-room battles only, puts a random subset of the watcher entities into their
 * acting state on each CheckWatcherActing call. The Watcher wrappers are built lazily from the
 * entity collection's WatchPlayer list, on the first check that finds any. Each wrapper holds one
 * entity, a cooldown counted down by UpdateLockstep and an acting percentage from game config.
 * Each check draws from GlobalRandom how many watchers to try and which ones, without repeats.
 * Each chosen Watcher then acts only if it is off cooldown and not already acting.
 */
using System;
using System.Collections.Generic;
using GameData;
using libLockstep;

namespace BattleLogic
{
    //战斗中的观察者的动作管理
    public class LSWatcherActingManager : LSBase
    {
        /// <summary>
        /// Stays null until a check finds watchers, so UpdateLockstep does nothing before then.
        /// </summary>
        Watcher[] watcherList;

        /// <summary>
        /// Scratch pool of ids, refilled on each check; drawn entries are removed so no id is
        /// picked twice.
        /// </summary>
        List<long> allIds = new List<long>();

        bool bNeedCheck = false;

        public LSWatcherActingManager(LSGame ga) : base(ga)
        {
            // Decided once from the battle type; for any other battle every check returns
            // immediately.
            bNeedCheck = game.BattleSeedData.type == (int)BattleType.GuideBattleType || game.BattleSeedData.type == (int)BattleType.CreateRoomBattleType;
        }

        public void CheckWatcherActing(bool bNeedRandom)
        {
            if (!bNeedCheck)
            {
                return;
            }

            //初始化
            if (watcherList == null)
            {
                // If no watchers exist yet, this leaves the array null and the next call tries
                // again.
                CheckWatcherCount();
            }

            if (watcherList != null)
            {
                int watchCount = watcherList.Length;
                // Uses watchCount + 1 as the bound in the same way the index draw below uses
                // allIds.Count, so between 1 and watchCount watchers are tried.
                int nowActingCount = game.GlobalRandom.Range(1, watchCount + 1);

                allIds.Clear();

                for (int i = 0; i < watcherList.Length; i++)
                {
                    allIds.Add(watcherList[i].entity.PlayerGUID);
                }

                string str = "  ";
                List<long> actingIdsList = new List<long>();
                for (int i = 0; i < nowActingCount; i++)
                {
                    int ranIndex = game.GlobalRandom.Range(0, allIds.Count);
                    actingIdsList.Add(allIds[ranIndex]);
                    str += allIds[ranIndex].ToString() + "  ";
                    allIds.RemoveAt(ranIndex);
                }

                for (int i = 0; i < watcherList.Length; i++)
                {
                    // Matching is by PlayerGUID, so every watcher sharing a picked id is asked to
                    // act.
                    if (actingIdsList.Contains(watcherList[i].entity.PlayerGUID))
                    {
                        watcherList[i].PlayEntityActing (bNeedRandom);
                    }
                }
            }
        }

        void CheckWatcherCount()
        {
            List<LSEntity> allWatcherList = game.Main_EntityWorld.EntityCollection.WatchPlayer;
            if (allWatcherList.Count <= 0)
            {
                return;
            }
            else
            {
                watcherList = new Watcher[allWatcherList.Count];
                for (int i = 0; i < allWatcherList.Count; ++i)
                {
                    watcherList[i] = new Watcher(game);
                    watcherList[i].entity = allWatcherList[i];
                    // The configured cooldown is multiplied by Config.FRAME_RATE because
                    // UpdateLockstep counts it down by one per call. A config value of 3 with a
                    // FRAME_RATE of 15 would make a watcher wait 45 calls.
                    watcherList[i].maxCDTime = GameData.DataLayer.Instance.gameConfigData.m_nWatcherActingCd * Config.FRAME_RATE;
                    watcherList[i].actingPercent = GameData.DataLayer.Instance.gameConfigData.m_nWatcherActingPercent;
                }
            }
        }

        public void UpdateLockstep()
        {
            if (watcherList != null)
            {
                for (int i = 0; i < watcherList.Length; i++)
                {
                    watcherList[i].UpdateLockstep();
                }
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        class Watcher : LSBase
        {
            public LSEntity entity;

            public int maxCDTime;

            public int actingPercent;
            public int curCdTime;

            public Watcher(LSGame game) : base(game)
            {

            }

            public void UpdateLockstep()
            {
                if (curCdTime > 0)
                {
                    curCdTime--;
                }
            }

            /// <summary>
            /// Also refuses while PlayerWatcherActing is already the current child state of the
            /// entity's main state, so an act in progress is not restarted.
            /// </summary>
            public bool CanPlay()
            {
                return (curCdTime <= 0 &&
                    entity.Behavior.StateMain.GetCurrentChildStateID() != LSEntityStateType.PlayerWatcherActing);
            }

            public void PlayEntityActing(bool bNeedRandom)
            {
                if (!CanPlay())
                {
                    return;
                }

                bool bPlaySkill = false;

                if (bNeedRandom)
                {
                    // With bNeedRandom, the watcher acts only when this draw is at most
                    // actingPercent; without it, acting is forced whenever CanPlay allows. Either
                    // way, starting an act resets the cooldown to maxCDTime.
                    int ranValue = game.GlobalRandom.Range(1, 100);
                    if (ranValue <= actingPercent)
                    {
                        bPlaySkill = true;
                    }
                }
                else
                {
                    bPlaySkill = true;
                }

                if (bPlaySkill)
                {
                    curCdTime = maxCDTime;
                    entity.Behavior.GotoSubState(LSEntityStateType.PlayerWatcherActing);
                }
            }
        }
    }
}
