using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Intention root of a pit's AI. A pit decides nothing by itself (it reacts to who enters it
    /// and to its own skills), so its intention stays in LSAI_IDLE.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSPitIntentionMainState : LSAIState
    {
        public LSPitIntentionMainState()
            : base()
        {
        }

        public LSPitIntentionMainState(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
            : base(game, stateid, parent, baseAISystem)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(new LSAIState(game, (int)LSAI_State.LSAI_IDLE, this));
            base.OnStateInit();
            SetSubState((int)LSAI_State.LSAI_IDLE, null);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
