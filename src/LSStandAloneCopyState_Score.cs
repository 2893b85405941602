/*
 * Reports a win after a short delay. OnStateBegin builds a new counter for waitTime, two seconds
 * of LS_FRAME_RATE frames. Each update ticks the counter and calls game.GameOver with win when the
 * counter reports done.
 */
using GameData;

namespace BattleLogic
{
    //==================================== LSStandAloneCopyState_Score ====================================
    public class LSStandAloneCopyState_Score : LSCopyState
    {
        GameData.LSCounter waitForScore;
        readonly int waitTime = LSDefine.LS_FRAME_RATE * 2;

        public LSStandAloneCopyState_Score(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null) { }

        protected override void OnUpdate()
        {
            // The counter is reset before GameOver; it exists only after OnStateBegin, so updates
            // must follow begin.
            if (waitForScore.Update())
            {
                waitForScore.Reset(9999999);
                game.GameOver(LSGame.GameOverResult.win);
            }
        }

        protected override void OnStateBegin(object[] parameter)
        {
            waitForScore = new LSCounter(waitTime);
        }
        protected override void OnStateEnd()
        {
            
        }

    }//end of LSStandAloneCopyState_Score    
}//end of namespace
