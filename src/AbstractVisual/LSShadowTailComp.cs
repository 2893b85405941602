/*
 * Visual component for a shadow tail that follows the same pattern. Init and Destroy defer to
 * LSVisualComponent, while the pool, update and world hooks and Start(totalTime) have empty bodies
 * here.
 */
using BattleLogic;
namespace AbstractVisual
{
    public class LSShadowTailComp : LSVisualComponent
    {
        public override void Init(LSGame game, object obj)
        {

            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object obj)
        {
        }
        public override void ResetOnRecycleByPool()
        {
         
        }
        public override void Update()
        {
        }
        public override void LateUpdate()
        {
        }
        public override void AttachToWorld()
        {
        }
        public override void DetachFromWorld()
        {
        }
        public virtual void Start(int totalTime)
        {
        }
        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
