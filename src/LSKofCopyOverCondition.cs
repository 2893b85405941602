/*
 * Subclasses LSPvpCopyOverCondition without adding members, so all behavior comes from the base.
 */
namespace BattleLogic
{    
    // KOF
    class LSKofCopyOverCondition : LSPvpCopyOverCondition
    {
        /// <summary>
        /// Passes both arguments unchanged to the base constructor.
        /// </summary>
        public LSKofCopyOverCondition(LSGame game, int copyID) : base(game, copyID)
        {
        }
    }
}
