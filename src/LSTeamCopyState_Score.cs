/*
 * Team-copy score state that adds nothing to LSPvmCopyState_Score; its update, begin and end
 * overrides only call the base versions.
 */
using GameData;

namespace BattleLogic
{
    public class LSTeamCopyState_Score : LSPvmCopyState_Score
    {
        public LSTeamCopyState_Score(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

    }
}
