/*
 * Keeps the fight-result mementos in the order they were added, along with optional ranking-match
 * settlement data. GetLatestMemento returns the most recent one, or null when there are none, and
 * Clear empties both. Overwrite copies another taker's state, nulls included, for snapshot
 * restore.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    public class MementoTaker : GFramework.ISnapshotData
    {
        List<Memento> mementoList = new List<Memento>();
        private RankingMatchSettlementData rankingMatchSettlementData;

        public MementoTaker()
        {
        }

        public void Add(Memento memento)
        {
            mementoList.Add(memento);
        }

        public void Clear()
        {
            mementoList.Clear();
            rankingMatchSettlementData = null;
        }

        public void AddRankingMatchSettlement(RankingMatchSettlementData data)
        {
            rankingMatchSettlementData = data;
        }

        public RankingMatchSettlementData GetRankingMatchSettlementData()
        {
            return rankingMatchSettlementData;
        }

        /// <summary>
        /// The newest entry is the last one added; an empty list gives null rather than throwing.
        /// </summary>
        public Memento GetLatestMemento()
        {
            if (mementoList.Count > 0)
            {
                return this.mementoList[mementoList.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// The existing list and settlement object are reused and created only when missing, and
        /// the OverwriteManager.HasOverwrite check stops a second pass on the same instance.
        /// </summary>
        public virtual void Overwrite(MementoTaker other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            if (other.mementoList == null)
            {
                this.mementoList = null;
            }
            else
            {
                if (this.mementoList == null) this.mementoList = new global::System.Collections.Generic.List<Memento>();
                BattleLogicExtension.Overwrite(this.mementoList, other.mementoList);
            }

            if (other.rankingMatchSettlementData == null)
            {
                this.rankingMatchSettlementData = null;
            }
            else
            {
                if (this.rankingMatchSettlementData == null) this.rankingMatchSettlementData = new GameData.RankingMatchSettlementData();
                this.rankingMatchSettlementData.Overwrite(other.rankingMatchSettlementData);
            }
            Overwrite_Custom(other);
        }
    }
}
