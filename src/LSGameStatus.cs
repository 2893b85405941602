/*
 * Reports the local seat's game-over result and online status as lockstep commands. Active must
 * run before use: it subscribes to every seat's commands, the framework's visual update and the
 * online and offline messages, and Deactive removes all of them. While the report flag is set,
 * OnVisualUpdate resends the GameOver command about once per second. The resends stop when that
 * seat's own GameOver comes back through OnEverybodyCommand and clears the flag.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    internal class LSGameStatus : LSBase
    {
        private int selfSeatid = 0;

        private bool gameOverFinishedReportEnbale = false;
        /// <summary>
        /// Starts at 1, so the first visual update with reporting enabled sends at once.
        /// </summary>
        private float gameOverFinishReportTimer = 1.0f;
        
        private short result = 0;
        public LSGameStatus(LSGame game) : base(game) { }

        public void Active(int seat)
        {
            selfSeatid = seat;
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnEverybodyCommand;
            game.lsFramework.OnVisualUpdate += OnVisualUpdate;
            this.AddListener<long>(DgMsgID.OnlyPlayerOnline, OnPlayerOnline);
            this.AddListener<long>(DgMsgID.OnlyPlayerOffline, OnPlayerOffline);
        }

        public void Deactive()
        {
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnEverybodyCommand;
            game.lsFramework.OnVisualUpdate -= OnVisualUpdate;
            this.RemoveListener<long>(DgMsgID.OnlyPlayerOffline, OnPlayerOffline);
            this.RemoveListener<long>(DgMsgID.OnlyPlayerOnline, OnPlayerOnline);
        }
        
     /// <summary>
     /// 发送游戏结束应答
     /// </summary>
        private void SendGameOverGetScore()
        {
            Command cmd = new Command();
            cmd.type = (int)CommandType.GameOver;
            cmd.input = (ushort)selfSeatid;
            // The result travels in the moveAngle field and the seat in the input field.
            cmd.moveAngle = result;
            game.lsFramework.InputCommand(cmd, true, true);
        }

        private void OnEverybodyCommand(int seatIndex, GameData.Command cmd)
        {
            if (cmd.type == (int)CommandType.GameOver
                &&  seatIndex == selfSeatid)
            {
                gameOverFinishedReportEnbale = false;
            }
        }

        private void OnVisualUpdate(double elapseTimeLeft)
        {
            if (gameOverFinishedReportEnbale)
            {
                gameOverFinishReportTimer += game.GameModel.deltaTime;
                if (gameOverFinishReportTimer >= 1f)
                {
                    SendGameOverGetScore();
                    gameOverFinishReportTimer = 0;
                }
            }
        }
   
        private void SendPlayerOfflineCmd()
        {
        }

        private void OnPlayerOffline(long guid)
        {
            SendPlayerOfflineCmd();
        }

        private void OnPlayerOnline(long guid)
        {
            //发送这个玩家在线状态
            Command cmd = new Command();
            // Sends the local seat whichever guid came online.
            cmd.type = (int)CommandType.PlayerOnlineStatus;
            cmd.input = (ushort)selfSeatid;
            game.lsFramework.InputCommand(cmd, true, true);
        }
    }
}
