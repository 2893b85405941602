/*
 * Builds the broken-guard main state: on init it creates the Broken and BrokenEnd sub-states
 * through the factory, runs the base initialization and then enters Broken. Overwrite hands
 * another state to the base copy and then to a custom hook, and skips both if already done.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 状态
    /// 破防状态
    /// </summary>
    [Snapshot]
    public class LSBrokenMainState : LSEntityMainState
    {
        public LSBrokenMainState() : base() { }
        public LSBrokenMainState(LSGame game, LSBehavior action) : base(game, action) { }
        public LSBrokenMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }
        public LSBrokenMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction) : base(game, stateid, parent, baseAction) { }
        protected override void OnStateInit()
        {
            AddSubState(LSEntityStateFactory.CreateState(game,LSEntityStateType.Broken, this));
            AddSubState(LSEntityStateFactory.CreateState(game, LSEntityStateType.BrokenEnd, this));
        
            base.OnStateInit();
            // Runs after base.OnStateInit and after both sub-states are registered, so Broken is
            // the sub-state this state starts in.
            SetSubState((int)LSEntityStateType.Broken);
        }
        public override void Overwrite(LSState other)
        {
            if (this.HasOverwrite()) return;
            if (other is LSBrokenMainState)
            {
                var src = other as LSBrokenMainState;


            }
            base.Overwrite(other);


            this.Overwrite_Custom(other);
        }

    }

}
