namespace GameData
{
    /// <summary>
    /// Base of the battle actions: DoAction runs when the conditions fire, DoActionEnd when the
    /// action is undone. Both do nothing here.
    /// </summary>
    public class BattleActionEvent
    {
        public virtual void DoAction(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
        }

        public virtual void DoActionEnd(BattleLogic.LSGame game, BattleLogic.RunTimeBattleAction param, BattleLogic.LSEntity entity)
        {
        }
    }
}
