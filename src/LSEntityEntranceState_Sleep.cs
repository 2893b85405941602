using DeepCopy;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Entrance step Sleep: the entity plays its sleep acting until a living hero of another camp
    /// comes within its sight (AttrID.role_sight, 0 sees all), then plays its wake-up acting; at the
    /// end of it (at once without one) the step is done. The heroes are placed after the monsters of
    /// a stage's start, so a sleeper there takes a delay of a frame (EntranceParam.delayTime).
    /// parameter[0], [1]: the sleep and wake-up acting ids.
    /// </summary>
    [Snapshot]
    public class LSEntityEntranceState_Sleep : LSEntityEntranceState
    {
        private string m_strWakeUpAct;
        private bool m_bSleeping;
        private bool m_bWaking;

        public LSEntityEntranceState_Sleep()
        {
        }

        public LSEntityEntranceState_Sleep(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            string sleepAct = parameter != null && parameter.Length > 0 ? parameter[0] as string : null;
            m_strWakeUpAct = parameter != null && parameter.Length > 1 ? parameter[1] as string : null;
            m_bSleeping = true;
            m_bWaking = false;
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing(sleepAct);
            if (acting != null)
                Behavior.PlayAct(acting, false, 0, false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // An acting's end is told to the main state alone (LSBehavior.OnActingNormalEnd), so the
            // step watches its wake-up acting itself.
            if (m_bWaking)
            {
                BattleEntityActing cur = BehaviorData.CurActing;
                if (cur == null || cur.ActingName != m_strWakeUpAct || cur.bIsActingEnd)
                {
                    m_bWaking = false;
                    EntranceStepDone(true);
                }
                return;
            }
            if (!m_bSleeping || !HeroInSight())
                return;
            m_bSleeping = false;
            XplActTemplate.StructActTemplate acting = BehaviorData.GetActiveActing(m_strWakeUpAct);
            if (acting == null)
            {
                EntranceStepDone(true);
                return;
            }
            m_bWaking = true;
            Behavior.PlayAct(acting, false, 0, false);
        }

        private bool HeroInSight()
        {
            long sight = Parent.Attribute.GetAttr(AttrID.role_sight);
            var players = Parent.EntityWorld.EntityCollection.Player;
            for (int i = 0; i < players.Count; i++)
            {
                LSEntity hero = players[i];
                if (hero.Camp != Parent.Camp && hero.Attribute.IsAlive
                    && (sight == 0 || LSVector.Distance(hero.Transform.Pos, Parent.Transform.Pos) <= sight))
                    return true;
            }
            return false;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSEntityEntranceState_Sleep o = other as LSEntityEntranceState_Sleep;
            if (o != null)
            {
                m_strWakeUpAct = o.m_strWakeUpAct;
                m_bSleeping = o.m_bSleeping;
                m_bWaking = o.m_bWaking;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
