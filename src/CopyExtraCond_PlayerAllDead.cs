/*
 * Condition with no parameters that is met whenever the root's lstAllKillPlayerBuddyID list holds
 * no entries.
 */
namespace BattleLogic
{
    class CopyExtraCond_PlayerAllDead : CopyExtraCond
    {
        public CopyExtraCond_PlayerAllDead(LSGame game) : base(game)
        {
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            if (root.lstAllKillPlayerBuddyID.Count == 0)
                return true;
            return false;
        }
    }
}
