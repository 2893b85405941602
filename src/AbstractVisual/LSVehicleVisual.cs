/*
 * Vehicle visual component whose pool hooks are overridden with empty bodies. The run animation
 * and the leave rotation between two positions are empty virtual hooks.
 */
using UnityEngine;
using BattleLogic;
namespace AbstractVisual
{
    public class LSVehicleVisual: LSVisualComponent
    {
     
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }

        public virtual void PlayVechicleRun()
        {
        }

        public virtual void SetLeaveRotation(LSVector posStart, LSVector posEnd)
        {
        }

    }
}
