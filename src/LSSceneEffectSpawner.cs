/*
 * Shows a countdown effect at the drop point of each commander whose summon AI data has
 * nSummonCount of -1. Each such commander gets a DropItemEffect that listens to its summon
 * component: when the summoner removes an entity, the countdown restarts from the summon check
 * time. During its last SHOW_COUNTDOWN_TIME frames the effect is shown at the latest drop
 * position, with one UV offset per remaining second, and then hidden. UpdateLockstep ticks every
 * entry each frame, and an FM_MOSTER_DEAD message carrying a commander's buddy id destroys that
 * commander's effect.
 */
using System;
using System.Collections.Generic;
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    class LSSceneEffectSpawner : LSBase
    {
        private List<DropItemEffect> lstDropItems = new List<DropItemEffect>();

        public LSSceneEffectSpawner(LSGame game) : base(game)
        {
            // Commanders are scanned only once, at construction; commanders that appear later get
            // no effect.
            var players = game.Main_EntityWorld.EntityCollection.Commanders;
            for (var i = 0; i < players.Count; i++)
            {
                var entity = players[i];
                if (entity.AISystem != null &&
                    entity.AISystem.Summon != null &&
                    entity.AISystem.Summon._summonAIData != null &&
                    entity.AISystem.Summon._summonAIData.nSummonCount == -1)
                    lstDropItems.Add(new DropItemEffect(players[i]));
            }

            RegisterMsg<long>(FrameMsgType.FM_MOSTER_DEAD, OnCommanderKilled);
        }

        public void UpdateLockstep()
        {
            for (var i = 0; i < lstDropItems.Count; i++)
            {
                lstDropItems[i].UpdateLockstep();
            }
        }

        private void OnCommanderKilled(long buddyid)
        {
            // Every entry with a matching id is destroyed but stays in the list. With elapseTime
            // at 0 and its summon handlers removed, UpdateLockstep no longer does anything with
            // it.
            for (var i = 0; i < lstDropItems.Count; i++)
            {
                if (lstDropItems[i].BuddyID == buddyid)
                {
                    lstDropItems[i].Destroy();
                }
            }
        }

        private class DropItemEffect
        {
            public long BuddyID { get; set; }
            private LSEffect effect;
            private readonly int SHOW_COUNTDOWN_TIME = 5 * LSDefine.LS_FRAME_RATE; //显示叹号
            /// <summary>
            /// This stays 0 when the summoner has no summon AI. The effect appears only if it
            /// exceeds SHOW_COUNTDOWN_TIME, because the equality test runs after the decrement.
            /// With a rate of 10 and a value of 100, the effect shows at frame 50.
            /// </summary>
            private readonly int MAX_COUNTDOWN_TIME; //倒计时

            private int elapseTime = 0;
            /// <summary>
            /// U steps by quarters and V by halves, and ShowEffectUV picks one pair for each
            /// remaining second.
            /// </summary>
            private float[] VOffset = new float[] { 0f, 0.5f };
            private float[] UOffset = new float[] { 0f, 0.25f, 0.5f, 0.75f };
            private string effectId = "EFF_shuzhi_66";
            private LSVector dropItemPos;
            private bool dropPosChanged;
            private LSSummonComp summonComp;

            public DropItemEffect(LSEntity summoner)
            {
                BuddyID = summoner.BuddyID;

                //先从外面拿掉落点的倒计时时间
                if (summoner.AISystem != null && summoner.AISystem.Summon != null)
                    MAX_COUNTDOWN_TIME = summoner.AISystem.Summon.GetTimeSummonCheck();

                summonComp = summoner.SummonComp;
                if (summonComp != null)
                {
                    //获取掉落点的位置
                    var lstEnity = summonComp.GetSummonedEntityList();
                    // With no summoned entity, the position keeps its default until
                    // OnSummonerAddEntity supplies one.
                    if (lstEnity != null && lstEnity.Count > 0)
                        dropItemPos = lstEnity[0].Transform.Pos;

                    // Both handlers are removed in Destroy.
                    summonComp.OnSummonerRemoveEntity += OnSummonerRemoveEntity;
                    summonComp.OnSummonerAddEntity += OnSummonerAddEntity;
                }
                // The entry stays idle until the first Start, because UpdateLockstep does nothing
                // while elapseTime is 0.
                elapseTime = 0;
            }

            public void UpdateLockstep()
            {
                if (elapseTime > 0)
                {
                    --elapseTime;
                    // The effect is created lazily, exactly when the countdown crosses into the
                    // visible window. After that the same effect is re-enabled each cycle,
                    // unless the drop position has changed, in which case it is created again.
                    if (elapseTime == SHOW_COUNTDOWN_TIME)
                    {
                        if (effect != null && dropPosChanged)
                        {
                            effect.DestroyImm();
                            effect = null;
                        }
                        dropPosChanged = false;

                        if (effect == null)
                        {
                            effect = AbstractVisual.LSEffectVisual.PlaySceneEffect(effectId, null, dropItemPos, true,
                                true);
                        }

                        if (effect != null)
                        {
                            effect.SetEnable(true);
                        }
                    }

                    // This runs on the frame the effect appears and on every frame after, so the
                    // UV changes as each whole second passes.
                    if (elapseTime <= SHOW_COUNTDOWN_TIME)
                    {
                        ShowEffectUV(elapseTime);
                    }

                    // At zero the effect is hidden, not destroyed, so the next cycle can reuse it.
                    if (elapseTime <= 0)
                    {
                        Stop();
                    }
                }
            }

            public void Start()
            {
                elapseTime = MAX_COUNTDOWN_TIME;
            }

            public void Stop()
            {
                if (effect != null)
                {
                    effect.SetEnable(false);
                }
            }

            /// <summary>
            /// A removed summoned entity restarts the cycle: any visible effect is hidden and the
            /// countdown is reloaded to MAX_COUNTDOWN_TIME.
            /// </summary>
            private void OnSummonerRemoveEntity()
            {
                Stop();
                Start();
            }

            /// <summary>
            /// The new position takes effect at the next show point, where dropPosChanged makes the
            /// old effect be destroyed and a new one played at dropItemPos.
            /// </summary>
            private void OnSummonerAddEntity(LSVector pos)
            {
                dropItemPos = pos;
                dropPosChanged = true;
            }

            private void ShowEffectUV(int elapseTime)
            {
                if (effect == null) return;

                // Remaining frames are rounded up to whole seconds. With LS_FRAME_RATE 10, frames
                // 41 to 50 give 5 and offsets (0, 0), and 31 to 40 give 4 and (0.75, 0.5). Then 3
                // gives (0.5, 0.5), 2 gives (0.25, 0.5) and 1 gives (0, 0.5). At 0 no case matches
                // and the UV is left as it was.
                int countdown = (int) Math.Ceiling(((float) elapseTime) / LSDefine.LS_FRAME_RATE);
                switch (countdown)
                {
                    case 5:
                        effect.SetUVProperty(UOffset[0], VOffset[0]);
                        break;
                    case 4:
                        effect.SetUVProperty(UOffset[3], VOffset[1]);
                        break;
                    case 3:
                        effect.SetUVProperty(UOffset[2], VOffset[1]);
                        break;
                    case 2:
                        effect.SetUVProperty(UOffset[1], VOffset[1]);
                        break;
                    case 1:
                        effect.SetUVProperty(UOffset[0], VOffset[1]);
                        break;
                }
            }

            public void Destroy()
            {
                // Resetting elapseTime stops further ticking. The effect is destroyed at once and
                // the summon handlers are removed, so nothing can restart this entry.
                elapseTime = 0;
                if (effect != null)
                {
                    effect.DestroyImm();
                    effect = null;
                }
                if (summonComp != null)
                {
                    summonComp.OnSummonerRemoveEntity -= OnSummonerRemoveEntity;
                    summonComp.OnSummonerAddEntity -= OnSummonerAddEntity;
                }
            }
        }
    }
}
