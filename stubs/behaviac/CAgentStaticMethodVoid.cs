// Stands in for the behaviac runtime's behaviac.CAgentStaticMethodVoid<P1>: a static method without a result.
using System;

namespace behaviac
{
    /// <summary>
    /// A static method: no agent is passed to the delegate.
    /// </summary>
    public class CAgentStaticMethodVoid<P1> : CAgentMethodVoidBase
    {
        private readonly Action<P1> m_fp;
        private CInstanceMember<P1> _p1;

        public CAgentStaticMethodVoid(Action<P1> f)
        {
            m_fp = f;
        }

        public CAgentStaticMethodVoid(CAgentStaticMethodVoid<P1> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentStaticMethodVoid<P1>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            m_fp(_p1.GetValue(self));
        }
    }
}
