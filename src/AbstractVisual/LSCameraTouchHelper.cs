/*
 * Camera touch helper that adds nothing beyond the LSBase constructor taking the game.
 */
using UnityEngine;
using BattleLogic;

namespace AbstractVisual
{
    public class LSCameraTouchHelper : LSBase
    {
        public LSCameraTouchHelper(LSGame game) : base(game)
        {
        }
    }
}
