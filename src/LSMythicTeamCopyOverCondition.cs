/*
 * Ends a team PvM copy as a loss on time-over, or once PlayerTeamManager reports the team all dead
 * and given up. NeedGameOver calls game.HandleGameOver at once but delays the final
 * GameOver(lose); UpdateLockstep counts down delayTime times Config.FRAME_RATE ticks, which is 60
 * at a rate of 20. TeamReborn messages also run this check.
 */
using libLockstep;

namespace BattleLogic
{
    class LSMythicTeamCopyOverCondition : LSPvmCopyOverCondition
    {
        bool waitGameOver = false;
        int delayTime = 3;
        int countdownTime = 0;

        public LSMythicTeamCopyOverCondition(LSGame game, int copyID, int level = 1) : base(game, copyID, level)
        {
            RegisterMsg((int) MsgDefine.TeamReborn, CheckOver);
        }

        public override void OnTimeOver()
        {
            game.GameOver(LSGame.GameOverResult.lose);
        }

        /// <summary>
        /// In Kalpa and KalpaArena battles a death skips base handling; while the team is not out,
        /// it sends TurnOverReceiveFire for the dead entity instead.
        /// </summary>
        public override void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            if (game.BattleSeedData.type == (int)BattleType.Kalpa || game.BattleSeedData.type == (int)BattleType.KalpaArena)
            {
                if (!NeedGameOver())
                {
                    game.ProcessGameMsg(deadEntity.EntityWorld, (int)MsgDefine.TurnOverReceiveFire, deadEntity);
                }
            }
            else
            {
                base.OnPlayerEntityDead(deadEntity, attacker);
            }
        }
        public override void UpdateLockstep()
        {
            base.UpdateLockstep();

            if (waitGameOver)
            {
                countdownTime--;
                if (countdownTime <= 0)
                {
                    waitGameOver = false;
                    game.GameOver(LSGame.GameOverResult.lose);
                }  
            }
        }
        private void CheckOver()
        {
            NeedGameOver();
        }

        /// <summary>
        /// Each true result restarts the countdown.
        /// </summary>
        public bool NeedGameOver()
        {
            if (CheckAllPlayerDeadAndGiveUp())
            {
                game.HandleGameOver();
                countdownTime = delayTime * Config.FRAME_RATE;
                waitGameOver = true;
                return true;
            }
            return false;
        }

        private bool CheckAllPlayerDeadAndGiveUp()
        {
            return game.Main_EntityWorld.PlayerTeamManager.IsMyTeamAllPlayerDeadAndGiveUp();
        }
    }
}
