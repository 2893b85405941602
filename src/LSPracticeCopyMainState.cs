namespace BattleLogic
{
    /// <summary>
    /// Practice copy state with no behaviour of its own: the practice copy ends as the PvM copy
    /// does (its copy logic keeps the PvM over condition), through the PvM copy's states.
    /// </summary>
    public class LSPracticeCopyMainState : LSPvmCopyMainState
    {
        public LSPracticeCopyMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// There are no fields to copy; only the base state is restored.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            if ((object)obj is LSPracticeCopyMainState)
            {
                LSPracticeCopyMainState ref_comp = obj as LSPracticeCopyMainState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
