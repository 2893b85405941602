/*
 * Visual hooks for a dropped item, covering pool setup and recycling, reset, per-update rotation
 * and landing on the ground; all of them are empty here.
 */
namespace BattleLogic
{
    public class LSDropItemVisual : LSVisualComponent
    {
        public override void InitOnGetFromPool(object param)
        {

        }

        public override void ResetOnRecycleByPool()
        {

        }
        public virtual void Reset()
        {
            
        }

        public virtual void UpdateDropItemVisual(bool bRotate, LVector3 rotateVec, float angelSpeed)
        {

        }

        public virtual void DropGroundVisual(bool bRotate)
        {

        }
    }
}
