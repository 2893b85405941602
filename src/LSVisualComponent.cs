/*
 * Component for the visual side: the pool hooks do nothing, and Init runs the base setup before
 * setting IsVisualComponent to true.
 */
namespace BattleLogic
{
    public class LSVisualComponent : LSComponent
    {
        public override void InitOnGetFromPool(object param)
        {
        }

        public override void ResetOnRecycleByPool()
        {
        }
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            // Set after base.Init, so the base setup cannot reset the flag.
            IsVisualComponent = true;

        }
    }
}
