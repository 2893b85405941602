namespace BattleLogic
{
    /// <summary>
    /// State machine an AI uses to swap its hero for a teammate. It runs only where the game allows
    /// buddy swapping; Reset leaves it with no active sub-state.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAISwopMainState : LSAIState
    {
        public LSAISwopMainState()
            : base()
        {
        }

        public void Reset()
        {
            Init();
            NextSubStateID = -1;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
