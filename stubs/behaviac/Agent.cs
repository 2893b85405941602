// Stands in for the behaviac runtime's behaviac.Agent: the object a behaviour tree runs on.
using System.Collections;
using System.Collections.Generic;
using BattleLogic;

namespace behaviac
{
    /// <summary>
    /// An agent loads trees by name (btload), picks one (btsetcurrent) and ticks it (btexec). Each
    /// loaded tree gets its own BehaviorTask copy, so running state is kept per agent. The agent
    /// is also a message pipe, so the battle code can plug it into an entity's message tree.
    /// </summary>
    public class Agent : IMsgPipe
    {
        private readonly Dictionary<string, BehaviorTask> m_trees = new Dictionary<string, BehaviorTask>();
        private BehaviorTask m_currentTree;
        /// <summary>
        /// The frame of the agent's world (WorldFrame) in which the current tree last stayed running, or -1.
        /// </summary>
        private int m_runningFrame = -1;

        /// <summary>
        /// Loads the tree through the Workspace and makes this agent's task for it. False when the
        /// file is missing or names what the meta lacks, or the tree was made for an agent type
        /// this agent is not.
        /// </summary>
        public bool btload(string relativePath)
        {
            if (m_trees.ContainsKey(relativePath))
                return true;
            BehaviorNode tree = Workspace.Instance.GetBehaviorTree(relativePath);
            if (tree == null)
                return false;
            System.Type agentType = AgentMeta.GetRegisteredType(tree.AgentType);
            if (agentType == null || !agentType.IsInstanceOfType(this))
            {
                LogMessage(string.Format("behaviac: tree {0} is for {1}, not {2}", relativePath, tree.AgentType, GetType().Name));
                return false;
            }
            m_trees[relativePath] = new BehaviorTask(tree);
            return true;
        }

        /// <summary>
        /// Makes a tree loaded by btload (loading it if needed) the one btexec runs, from its start.
        /// </summary>
        public void btsetcurrent(string relativePath)
        {
            if (!btload(relativePath))
                return;
            m_currentTree = m_trees[relativePath];
            m_currentTree.Reset();
            m_runningFrame = -1;
            Context.AddAgent(this);
        }

        /// <summary>
        /// Ticks the current tree once. A tree that finished (success or failure) starts again from
        /// its root on the next tick; BT_INVALID when no tree is current. A tree that stays running
        /// (a wait, a skill) goes on one step a frame of its own world: ticked again in the frame it
        /// stayed running in, it does not run and gives BT_INVALID, so a wait counts frames, however
        /// often its owner ticks.
        /// </summary>
        public EBTStatus btexec()
        {
            if (m_currentTree == null)
                return EBTStatus.BT_INVALID;
            int frame = WorldFrame();
            if (m_runningFrame == frame)
                return EBTStatus.BT_INVALID;
            EBTStatus status = m_currentTree.Exec(this);
            m_runningFrame = status == EBTStatus.BT_RUNNING ? frame : -1;
            return status;
        }

        /// <summary>
        /// The frame of the world the tree runs in: its entity's world (a predicted copy's tree steps
        /// on each frame the predict world runs, again after a rollback), else the battle's main
        /// world (a scene's tree); an agent bound to neither counts the Workspace's lockstep frames.
        /// </summary>
        private int WorldFrame()
        {
            BaseAgent agent = this as BaseAgent;
            if (agent != null && agent.curEntity != null && agent.curEntity.EntityWorld != null)
                return agent.curEntity.EntityWorld.GetFrameIndex();
            if (agent != null && agent.curGame != null && agent.curGame.Main_EntityWorld != null)
                return agent.curGame.Main_EntityWorld.GetFrameIndex();
            return Workspace.Instance.LockstepFrame;
        }

        public void btunloadall()
        {
            m_trees.Clear();
            m_currentTree = null;
        }

        /// <summary>
        /// Drops the trees; the agent can load again afterwards.
        /// </summary>
        public void OnDestroy()
        {
            btunloadall();
        }

        public static void LogMessage(string message)
        {
            LSLog.Log(LSLogTag.Default, message);
        }

        public static void VectorAdd(IList vector, object element)
        {
            vector.Add(element);
        }

        public static void VectorClear(IList vector)
        {
            vector.Clear();
        }

        public static bool VectorContains(IList vector, object element)
        {
            return vector.Contains(element);
        }

        public static int VectorLength(IList vector)
        {
            return vector.Count;
        }

        public static void VectorRemove(IList vector, object element)
        {
            vector.Remove(element);
        }
    }
}
