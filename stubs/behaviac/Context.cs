// Stands in for the behaviac runtime's behaviac.Context: the agents that have a current tree.
using System.Collections.Generic;

namespace behaviac
{
    /// <summary>
    /// Agents join when they set a current tree and leave with RemoveAgent; Workspace.Cleanup
    /// unloads the trees of those still here.
    /// </summary>
    public static class Context
    {
        private static readonly List<Agent> s_agents = new List<Agent>();

        internal static void AddAgent(Agent agent)
        {
            if (!s_agents.Contains(agent))
                s_agents.Add(agent);
        }

        public static void RemoveAgent(Agent agent)
        {
            s_agents.Remove(agent);
        }

        internal static void Cleanup()
        {
            foreach (Agent agent in s_agents)
                agent.btunloadall();
            s_agents.Clear();
        }
    }
}
