namespace GameData
{
    /// <summary>
    /// The settlement of a ranking match, kept by the battle's memento taker until the result is
    /// shown. The battle only stores and copies it.
    /// </summary>
    public class RankingMatchSettlementData
    {
        /// <summary>Copies the settlement (it holds nothing the battle reads).</summary>
        public void Overwrite(RankingMatchSettlementData other)
        {
        }
    }
}
