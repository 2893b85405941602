namespace BattleLogic
{
    /// <summary>
    /// A delayed entrance record, snapshotted in lists through BattleLogicExtension.Overwrite.
    /// Nothing in the battle fills it in, so it carries no data of its own.
    /// </summary>
    public class DelayEnterStruct
    {
        public void Overwrite(DelayEnterStruct other)
        {
        }
    }
}
