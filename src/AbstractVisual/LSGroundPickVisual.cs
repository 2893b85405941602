/*
 * Singleton with an empty virtual hook that receives a two-dimensional grid of LSGroundPickInfo
 * for drawing.
 */
using UnityEngine;
using GameData;
using BattleLogic;

namespace AbstractVisual
{
    public class LSGroundPickVisual : LSSingleton<LSGroundPickVisual>
    {
        public virtual void DrawGroundPickVisual(LSGroundPickInfo[,] arrPickPoint)
        {
        }
    }
}
