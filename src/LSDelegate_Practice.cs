/*
 * Practice-mode game delegate; practice scene logic invokes its OnStopMonsterAi with true.
 */
using System;

namespace BattleLogic
{
    public class LSDelegate_Practice: LSGameDelegate
    {
        public Action<bool> OnStopMonsterAi;

        public LSDelegate_Practice()
        {

        }
    }
}
