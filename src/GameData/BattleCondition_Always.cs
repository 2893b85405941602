namespace GameData
{
    /// <summary>
    /// 总是满足：the condition holds on every tick, so its action runs each frame while the
    /// container is registered.
    /// </summary>
    public class BattleCondition_Always : BattleConditionEvent
    {
        public override bool Check(BattleLogic.LSGame game, BattleLogic.LSEntity entity, BattleLogic.RunTimeBattleCondition conditionRunTime)
        {
            return true;
        }
    }
}
