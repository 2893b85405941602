/*
 * Passes debug lines to the OnLogAction callback; Shutdown drops the callback, so later lines are
 * discarded.
 */
using UnityEngine;
using System;
using libLockstep;

namespace BattleLogic
{
    public class EditorLogger : ILogger
    {
        /// <summary>
        /// No filter is checked here: every line reaches the callback while it is set.
        /// </summary>
        public override void LogDebug(string log)
        {
            if (OnLogAction != null)
            {
                OnLogAction(log);
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
            this.OnLogAction = null;
        }

        public Action<string> OnLogAction;
    }

}
