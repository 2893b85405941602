// Stands in for the behaviac runtime's behaviac.CAgentMethodVoid: an agent method without a result, with 0 or 1 argument.
using System;

namespace behaviac
{
    /// <summary>
    /// Wraps a delegate of the generated registration; like CAgentMethod without a result.
    /// </summary>
    public class CAgentMethodVoid : CAgentMethodVoidBase
    {
        private readonly Action<Agent> m_fp;

        public CAgentMethodVoid(Action<Agent> f)
        {
            m_fp = f;
        }

        public CAgentMethodVoid(CAgentMethodVoid rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
        }

        public override void Run(Agent self)
        {
            m_fp(Utils.GetParentAgent(self, _instance));
        }
    }

    public class CAgentMethodVoid<P1> : CAgentMethodVoidBase
    {
        private readonly Action<Agent, P1> m_fp;
        private CInstanceMember<P1> _p1;

        public CAgentMethodVoid(Action<Agent, P1> f)
        {
            m_fp = f;
        }

        public CAgentMethodVoid(CAgentMethodVoid<P1> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid<P1>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            m_fp(Utils.GetParentAgent(self, _instance), _p1.GetValue(self));
        }
    }
}
