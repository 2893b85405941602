/*
 * Tracks the buddy ids of units this entity depends on: each kill of a tracked id removes it and
 * broadcasts msgId from this entity, and once none remain a still-living entity destroys itself,
 * credited to the last killer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Dead trigger of a placed unit (from ObjInfo.deadParam, the buddy ids it is bound to). Each
    /// bound unit that is killed raises msgId for this unit; when the last one is gone this unit
    /// dies too.
    /// </summary>
    [Snapshot]
    public class LSDeadTri : LSLogicComponent
    {
        private List<long> m_listWatchID = new List<long>();

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            SetParam(obj);
        }

        public override void InitOnGetFromPool(object param)
        {
            SetParam(param);
        }

        public override void ResetOnRecycleByPool()
        {
            m_listWatchID.Clear();
        }

        private void SetParam(object param)
        {
            m_listWatchID.Clear();
            IEnumerable ids = param as IEnumerable;
            // A string enumerates its characters, so it is refused instead of being converted char
            // by char.
            if (ids == null || param is string)
                return;
            // Each element goes through Convert.ToInt64; one it cannot convert throws.
            foreach (object id in ids)
                m_listWatchID.Add(Convert.ToInt64(id));
        }

        public void OnMonsterKilled(long buddyID, LSEntity killer, DgMsgID msgId)
        {
            // Remove drops only one copy and returns false for an id not watched or already
            // removed, so repeat or foreign kills do nothing; watching 5 and 7, killing 5
            // broadcasts, then killing 7 broadcasts and kills this unit.
            if (!m_listWatchID.Remove(buddyID))
                return;
            Broadcast(msgId, Parent);
            if (m_listWatchID.Count == 0 && Parent.Behavior != null && Parent.Attribute != null && Parent.Attribute.IsAlive)
                Parent.Behavior.DoDead(DeadType.ESelfDestroy, killer);
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSDeadTri src = other as LSDeadTri;
            if (src != null)
            {
                m_listWatchID.Clear();
                m_listWatchID.AddRange(src.m_listWatchID);
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSDeadTri src = other as LSDeadTri;
            // Only the counts are compared.
            if (src != null && m_listWatchID.Count != src.m_listWatchID.Count)
                OverwriteManager.PushErrorOverwrite(path + "-m_listWatchID.Count", m_listWatchID.Count.ToString(), src.m_listWatchID.Count.ToString());
            base.VerifyOverwrite(path, other);
        }
    }
}
