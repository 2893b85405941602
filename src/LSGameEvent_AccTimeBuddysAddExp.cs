/*
 * Adds a fixed amount of experience to every player at a repeating interval. The two parameters
 * are the interval in seconds and the experience amount. Each OnUpdate counts one tick, and each
 * full interval queues a logic command for the next frame that applies the experience.
 */
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    class LSGameEvent_AccTimeBuddysAddExp : LSGameEvent
    {
        private int elapseTime = 0;
        private int accTime = 0;
        private int addExp = 0;

        public LSGameEvent_AccTimeBuddysAddExp(LSGame game) : base(game)
        {
        }

        protected override void OnStart(List<string> events)
        {
            if (events != null && events.Count == 2)
            {
                accTime = int.Parse(events[0]) * LSDefine.LS_FRAME_RATE;
                addExp = int.Parse(events[1]);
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
            // The counter is at least 1 when compared, so an interval of 0 never fires. With an
            // interval of 300 ticks, the command is queued on ticks 300, 600 and so on.
            elapseTime++;
            if(elapseTime == accTime)
            {
                elapseTime = 0;
                LogicCommand cmd = new LogicCommand();
                cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                cmd.onCallback = OnLogicCommand_AccTimeBuddysAddExp;
                game.ProcessGameMsg<LogicCommand>(null, (int)eLOGICMSGDEF.LOCAL_COMMAND, cmd);
            }
        }

        /// <summary>
        /// Players without a MobaUpgradeAttr get nothing.
        /// </summary>
        public void OnLogicCommand_AccTimeBuddysAddExp(LSEntityWorld entityWorld, object[] args = null)
        {
            List<LSEntity> players = entityWorld.EntityCollection.Player;
            for(int i = 0; i < players.Count; i++)
            {
                if(players[i].MobaUpgradeAttr != null)
                    players[i].MobaUpgradeAttr.ModifyExp(addExp);
            }
        }
    }
}
