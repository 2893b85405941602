using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Base of the AI intention and locomotion states. It reaches its AI system, and through it the
    /// entity, from its own reference or the first one up the parent chain. Sub-states are keyed by
    /// LSAI_State ids.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIState : LSState
    {
        /// <summary>
        /// AI system handed to the constructor; a state built without one uses its parent's.
        /// </summary>
        [IgnoreSnapshot]
        protected LSAISystem m_baseAISystem = null;

        public LSAIState()
            : base()
        {
        }

        public LSAIState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSAIState(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem)
            : base(game, stateid, parent)
        {
            m_baseAISystem = baseAISystem;
        }

        public LSAISystem AISystem
        {
            get
            {
                if (m_baseAISystem != null)
                    return m_baseAISystem;
                LSAIState parent = _parentState as LSAIState;
                return parent != null ? parent.AISystem : null;
            }
        }

        public LSAISystem GetAISystem()
        {
            return AISystem;
        }

        /// <summary>
        /// The entity the AI system drives.
        /// </summary>
        public LSEntity Parent
        {
            get
            {
                LSAISystem system = AISystem;
                return system != null ? system.Parent : null;
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSAIState o = other as LSAIState;
            // A state built for a snapshot copy finds its AI system on the copy of the source's
            // entity.
            if (o != null && m_baseAISystem == null && o.m_baseAISystem != null && o.m_baseAISystem.Parent != null)
            {
                LSEntity entity = SnapshotHelper.Overwrite_LSEntity(null, o.m_baseAISystem.Parent);
                if (entity != null)
                    m_baseAISystem = entity.AISystem;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
