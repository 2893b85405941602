/*
 * Waits a configured number of seconds after start, then gives every player the listed buffs,
 * once. The two parameters are the delay in seconds and a ';'-separated list of buff IDs. OnUpdate
 * counts frames down, and at zero Finish queues a local logic command whose callback applies the
 * buffs.
 */
using GameData;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    class LSGameEvent_AccTimeBuddysAddBuff : LSGameEvent
    {
        private List<int> lstBuffs = new List<int>();

        private int elapseTime = 0;
        
        public LSGameEvent_AccTimeBuddysAddBuff(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 2)
            {
                // Seconds are turned into update ticks. A delay of 0 leaves the counter at 0, so
                // the buffs are never given.
                elapseTime = int.Parse(events[0]) * LSDefine.LS_FRAME_RATE;
                string[] ss = events[1].Split(';');
                for (int i = 0; i < ss.Length; i++)
                {
                    // An empty segment, for example from a trailing ';', makes int.Parse throw.
                    lstBuffs.Add(int.Parse(ss[i]));
                }
            }
            else
            {
                throw new Exception("3v3 gameevent " + eventType + " start error");
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnUpdate()
        {
            if(elapseTime > 0)
            {
                elapseTime--;
                if(elapseTime == 0)
                {
                    Finish();
                }
            }
        }

        private void Finish()
        {
            LogicCommand cmd = new LogicCommand();
            // The command is queued for the next frame instead of applying buffs at once, and the
            // callback gets the entity world at that point.
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_AccTimeBuddysAddBuff;
            game.ProcessGameMsg<LogicCommand>(null, (int)eLOGICMSGDEF.LOCAL_COMMAND, cmd);
        }

        /// <summary>
        /// Every listed buff goes to every player in the world's player collection, with that
        /// player as trigger. A player without a BuffSystem is skipped.
        /// </summary>
        public void OnLogicCommand_AccTimeBuddysAddBuff(LSEntityWorld entityWorld, object[] args = null)
        {
            for (int i = 0; i < lstBuffs.Count; i++)
            {
                List<LSEntity> players = entityWorld.EntityCollection.Player;
                for (int j = 0; j < players.Count; j++)
                {
                    SBuffAddContext ctx = SBuffAddContext.New();
                    ctx.nBuffID = lstBuffs[i];
                    ctx.nStartFrame = players[j].EntityWorld.GetFrameIndex();
                    ctx.eTypeUse = eUseType.USE_SKILL;
                    ctx.addPath = new List<eSrcPath>();
                    ctx.addPath.Add(eSrcPath.DEFAULT);
                    ctx.triggerNetID = players[j].BuddyID;
                    ctx.nBufferDamage = 0;
                    ctx.nOrgAllDamage = 0;
                    ctx.defaultOverlayCount = 0;
                    if (players[j].BuffSystem != null)
                        players[j].BuffSystem.AddBuff(ctx);
                }
            }

            
        }
    }
}
