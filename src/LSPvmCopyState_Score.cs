/*
 * Waits LS_FRAME_RATE * 2 lockstep frames after entry, then ends the game as a win.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 结算界面
    /// </summary>
    public class LSPvmCopyState_Score : LSCopyState
    {
        private LSCounter waitForScore;
        private readonly int waitTime = LSDefine.LS_FRAME_RATE * 2; 

        public LSPvmCopyState_Score(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            // A fresh counter on each entry restarts the wait.
            waitForScore = new LSCounter(waitTime);
        }
        protected override void OnUpdate()
        {
            if (waitForScore != null)
            {
                if (waitForScore.Update())
                {
                    // Both framework branches end the game with the win result.
                    if (game.GameModel.CurFrameworkType == (int)LS_FRAMEWORK_TYPE.LFT_PVS || game.GameModel.CurFrameworkType == (int)LS_FRAMEWORK_TYPE.LFT_TOWER)
                    {
                        //一场胜利结束
                        game.GameOver(LSGame.GameOverResult.win);
                    }
                    else
                    {

                        //结算模块不再直接从战斗逻辑获取相关属性值
                        game.GameOver(LSGame.GameOverResult.win);
                    }

                    // Dropping the counter makes GameOver run only once per entry.
                    waitForScore = null;
                }
            }
        }

        protected override void OnStateEnd()
        {
        }
    }
}
