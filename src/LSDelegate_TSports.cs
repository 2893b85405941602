/*
 * Game delegate for this mode, adding one callback that toggles player AI.
 */
using AbstractVisual;
using GameData;
using System;

namespace BattleLogic
{
    public class LSDelegate_TSports : LSGameDelegate
    {
        public Action<bool> OnEnablePlayerAI;
    }
}
