/*
 * Condition met once the match timer's passing time reaches a configured limit.
 */
namespace BattleLogic
{
    class CopyExtraCond_TimeOut : CopyExtraCond
    {
        int copyTimeout = 0;
        public CopyExtraCond_TimeOut(LSGame game) : base(game)
        {
        }

        protected override void OnParseCondition(string condition)
        {
            string[] conditionItem = condition.Split(';');
            if(conditionItem.Length < 2)
            {
                LSLog.LogError("CopyExtraCond_TimeOut condition param error");
                return;
            }
            // The configured time goes through LSDefine.TimeToFrame before it is compared directly
            // with GetPassingTime. On a field-count error copyTimeout stays 0.
            copyTimeout = LSDefine.TimeToFrame(int.Parse(conditionItem[1]));
        }

        public override bool isFinished(LSCopyOverCondition root)
        {
            if (game.MatchFightTimer.GetPassingTime() >= copyTimeout)
                return true;

            return false;
        }
    }
}
