/*
 * Visual component for an entity's shadow. Its lifecycle overrides are empty except Init and
 * Destroy, which call the LSVisualComponent base so its setup and teardown still run. The render,
 * render-queue and foot-halo setters are virtual with empty bodies.
 */
using BattleLogic;
using GameData;
namespace AbstractVisual
{
    public class LSShadowComp : LSVisualComponent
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
        public virtual void SetRender(bool bRender)
        {
        }

        public virtual void SetZRenderQ(int renderQueue)
        {

        }

        public virtual void SetFootHaloActice(bool isActice)
        {
        }
        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
