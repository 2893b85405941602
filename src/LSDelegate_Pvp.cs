/*
 * Extends LSGameDelegate with an OnEnablePlayerAI callback, which the PvP normal and score states
 * invoke.
 */
using System;

namespace BattleLogic
{
    public class LSDelegate_Pvp : LSGameDelegate
    {
        public Action<bool> OnEnablePlayerAI;

        public LSDelegate_Pvp() : base()
        {
        }
    }
}
