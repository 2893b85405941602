/*
 * Extends the game delegate with Kof round callbacks. The round states null-check each one before
 * invoking it, so an unassigned callback is simply skipped.
 */
using System;

namespace BattleLogic
{
    public class LSDelegate_Kof : LSGameDelegate
    {
        public Action<int> OnRoundReadyGo;
        public Action OnCurtainCoverUp;
        public Action OnCurtainPullOpen;
        public Action<float> OnRedWhiteShowing;
        public Action OnAnimation_TimeIsOver;
        public Action OnAnimation_KO;
        public Action OnChangePlayerEntity;

        public LSDelegate_Kof() : base()
        {

        }
    }
}
