using System;
using System.Collections;
using System.Collections.Generic;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Awake trigger of a placed unit (from ObjInfo.awakeParam, the buddy ids it watches). A
    /// sleeping unit wakes up when it is hurt or when one of the watched units is killed; an
    /// awake trigger fires once.
    /// </summary>
    [Snapshot]
    public class LSAwakeTri : LSLogicComponent
    {
        private List<long> m_listWatchID = new List<long>();
        private bool m_bTriggered;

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
            m_bTriggered = false;
        }

        private void SetParam(object param)
        {
            m_listWatchID.Clear();
            m_bTriggered = false;
            IEnumerable ids = param as IEnumerable;
            if (ids == null || param is string)
                return;
            foreach (object id in ids)
                m_listWatchID.Add(Convert.ToInt64(id));
        }

        /// <summary>The unit itself was hurt.</summary>
        public void OnEntityHurt(long buddyID, long playerGuid)
        {
            if (buddyID == Parent.BuddyID)
                Awake();
        }

        /// <summary>A unit died; a watched one wakes this unit and raises msgId for it.</summary>
        public void OnMonsterKilled(long buddyID, LSEntity killer, DgMsgID msgId)
        {
            if (!m_listWatchID.Contains(buddyID))
                return;
            Broadcast(msgId, Parent);
            Awake();
        }

        private void Awake()
        {
            if (m_bTriggered)
                return;
            m_bTriggered = true;
            if (Parent.Behavior != null && Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.Sleep)
                Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.SleepWakeUp);
        }

        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this)) return;
            LSAwakeTri src = other as LSAwakeTri;
            if (src != null)
            {
                m_listWatchID.Clear();
                m_listWatchID.AddRange(src.m_listWatchID);
                m_bTriggered = src.m_bTriggered;
            }
            base.Overwrite(other);
        }

        public override void VerifyOverwrite(string path, LSComponent other)
        {
            LSAwakeTri src = other as LSAwakeTri;
            if (src != null && m_bTriggered != src.m_bTriggered)
                OverwriteManager.PushErrorOverwrite(path + "-m_bTriggered", m_bTriggered.ToString(), src.m_bTriggered.ToString());
            base.VerifyOverwrite(path, other);
        }
    }
}
