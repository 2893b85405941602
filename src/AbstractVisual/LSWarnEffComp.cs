/*
 * Visual component for warning effects. Init and Destroy defer to LSVisualComponent, while the
 * pool, update and world hooks are empty here. The steady, attack-warning and DoGodEff effect
 * methods are empty too, and they take their colour as an untyped object.
 */
using BattleLogic;

namespace AbstractVisual
{
    public class LSWarnEffComp : LSVisualComponent
    {
        public override void Init(LSGame game, object obj)
        {

            base.Init(game, obj);
        }
        public override void InitOnGetFromPool(object param)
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

        public override void Destroy()
        {
            base.Destroy();
        }

        public virtual void OnSteadyEff(bool obj, object color)
        {
        }

        public virtual void OnAttackWarnEff()
        {
        }

        public virtual void DoGodEff(object obj, object color)
        {
         
        }
    }
}
