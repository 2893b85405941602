/*
 * Builds the main state for a dead monster dropping items: on init it registers six drop
 * sub-states through the factory, from DropEntityStart to DropEntityEnd, and then runs the base
 * initialization. Unlike the broken main state, it selects no sub-state itself, and its begin,
 * update and end overrides add no behavior of their own. Overwrite follows the same guarded
 * base-then-custom sequence.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 状态
    /// 怪物死亡，掉落道具
    /// </summary>
    [Snapshot]
    public class LSDropEntityState : LSEntityMainState
    {
        public LSDropEntityState() : base() { }
        public LSDropEntityState(LSGame game, LSBehavior action) : base(game, action) { }
        public LSDropEntityState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }
        public LSDropEntityState(LSGame game, int stateid, LSState parent, LSBehavior baseAction) : base(game, stateid, parent, baseAction) { }
        protected override void OnStateInit()
        {
            // Each sub-state is created with this state as its parent and is registered before
            // base.OnStateInit runs.
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityStart, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityWait, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityJump, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityFall, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityMove, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.DropEntityEnd, this));

            base.OnStateInit();
        }

        protected override void OnStateBegin(params object[] parameter)
        {



        }

        protected override void OnUpdate()
        {

        }

        protected override void OnStateEnd()
        {

        }
        public override void Overwrite(LSState other)
        {
            // Returns early when HasOverwrite reports true, so neither the base copy nor
            // Overwrite_Custom runs.
            if (this.HasOverwrite()) return;
            if (other is LSDropEntityState)
            {
                var src = other as LSDropEntityState;


            }
            base.Overwrite(other);


            this.Overwrite_Custom(other);
        }
    }
}
