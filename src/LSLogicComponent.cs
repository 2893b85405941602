/*
 * Logic component whose pool hooks do nothing. Overwrite skips instances already overwritten, then
 * copies base fields before calling Overwrite_Custom.
 */
namespace BattleLogic
{
    public class LSLogicComponent : LSComponent
    {
        public override void InitOnGetFromPool(object param)
        {
        }

        public override void ResetOnRecycleByPool()
        {
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom((LSComponent)other);
        }
    }
}
