// Stands in for the behaviac runtime's behaviac.BehaviorTask: one agent's running copy of a tree node.
using System.Collections.Generic;

namespace behaviac
{
    /// <summary>
    /// Keeps per agent which child of a Selector or Sequence is still running, so the next tick
    /// goes on from that child instead of from the first one.
    /// </summary>
    public class BehaviorTask
    {
        private readonly BehaviorNode m_node;
        private readonly List<BehaviorTask> m_children = new List<BehaviorTask>();
        private int m_runningChild = -1;

        public BehaviorTask(BehaviorNode node)
        {
            m_node = node;
            foreach (BehaviorNode child in node.Children)
                m_children.Add(new BehaviorTask(child));
        }

        internal void Reset()
        {
            m_runningChild = -1;
            foreach (BehaviorTask child in m_children)
                child.Reset();
        }

        /// <summary>
        /// A Sequence fails at its first failing child and succeeds when all succeed; a Selector
        /// succeeds at its first succeeding child and fails when all fail. The root runs its
        /// children as a Sequence.
        /// </summary>
        internal EBTStatus Exec(Agent agent)
        {
            switch (m_node.Kind)
            {
                case "Condition":
                    return m_node.Evaluate(agent) ? EBTStatus.BT_SUCCESS : EBTStatus.BT_FAILURE;
                case "Action":
                    return m_node.RunAction(agent);
                case "Assignment":
                    m_node.Assign(agent);
                    return EBTStatus.BT_SUCCESS;
                case "Selector":
                    return ExecChildren(agent, EBTStatus.BT_SUCCESS, EBTStatus.BT_FAILURE);
                default:
                    return ExecChildren(agent, EBTStatus.BT_FAILURE, EBTStatus.BT_SUCCESS);
            }
        }

        private EBTStatus ExecChildren(Agent agent, EBTStatus stopOn, EBTStatus whenAllDone)
        {
            int i = m_runningChild >= 0 ? m_runningChild : 0;
            m_runningChild = -1;
            for (; i < m_children.Count; ++i)
            {
                EBTStatus status = m_children[i].Exec(agent);
                if (status == EBTStatus.BT_RUNNING)
                {
                    m_runningChild = i;
                    return status;
                }
                if (status == stopOn)
                    return status;
            }
            return whenAllDone;
        }
    }
}
