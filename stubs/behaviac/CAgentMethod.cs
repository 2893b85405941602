// Stands in for the behaviac runtime's behaviac.CAgentMethod<R, ...>: an agent method with a result and 0 to 4 arguments.
using System;

namespace behaviac
{
    /// <summary>
    /// Wraps a delegate of the generated registration. The arguments are read against the agent
    /// running the tree; the method runs on the agent _instance names.
    /// </summary>
    public class CAgentMethod<R> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, R> m_fp;

        public CAgentMethod(Func<Agent, R> f)
        {
            m_fp = f;
        }

        public CAgentMethod(CAgentMethod<R> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_fp(Utils.GetParentAgent(self, _instance));
        }
    }

    public class CAgentMethod<R, P1> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, P1, R> m_fp;
        private CInstanceMember<P1> _p1;

        public CAgentMethod(Func<Agent, P1, R> f)
        {
            m_fp = f;
        }

        public CAgentMethod(CAgentMethod<R, P1> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R, P1>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_fp(Utils.GetParentAgent(self, _instance), _p1.GetValue(self));
        }
    }

    public class CAgentMethod<R, P1, P2> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, P1, P2, R> m_fp;
        private CInstanceMember<P1> _p1;
        private CInstanceMember<P2> _p2;

        public CAgentMethod(Func<Agent, P1, P2, R> f)
        {
            m_fp = f;
        }

        public CAgentMethod(CAgentMethod<R, P1, P2> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R, P1, P2>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
            _p2 = (CInstanceMember<P2>)AgentMeta.ParseProperty<P2>(paramStrs[1]);
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_fp(Utils.GetParentAgent(self, _instance), _p1.GetValue(self), _p2.GetValue(self));
        }
    }

    public class CAgentMethod<R, P1, P2, P3> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, P1, P2, P3, R> m_fp;
        private CInstanceMember<P1> _p1;
        private CInstanceMember<P2> _p2;
        private CInstanceMember<P3> _p3;

        public CAgentMethod(Func<Agent, P1, P2, P3, R> f)
        {
            m_fp = f;
        }

        public CAgentMethod(CAgentMethod<R, P1, P2, P3> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R, P1, P2, P3>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
            _p2 = (CInstanceMember<P2>)AgentMeta.ParseProperty<P2>(paramStrs[1]);
            _p3 = (CInstanceMember<P3>)AgentMeta.ParseProperty<P3>(paramStrs[2]);
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_fp(Utils.GetParentAgent(self, _instance), _p1.GetValue(self), _p2.GetValue(self), _p3.GetValue(self));
        }
    }

    public class CAgentMethod<R, P1, P2, P3, P4> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, P1, P2, P3, P4, R> m_fp;
        private CInstanceMember<P1> _p1;
        private CInstanceMember<P2> _p2;
        private CInstanceMember<P3> _p3;
        private CInstanceMember<P4> _p4;

        public CAgentMethod(Func<Agent, P1, P2, P3, P4, R> f)
        {
            m_fp = f;
        }

        public CAgentMethod(CAgentMethod<R, P1, P2, P3, P4> rhs) : base(rhs)
        {
            m_fp = rhs.m_fp;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R, P1, P2, P3, P4>(this);
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            _p1 = (CInstanceMember<P1>)AgentMeta.ParseProperty<P1>(paramStrs[0]);
            _p2 = (CInstanceMember<P2>)AgentMeta.ParseProperty<P2>(paramStrs[1]);
            _p3 = (CInstanceMember<P3>)AgentMeta.ParseProperty<P3>(paramStrs[2]);
            _p4 = (CInstanceMember<P4>)AgentMeta.ParseProperty<P4>(paramStrs[3]);
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_fp(Utils.GetParentAgent(self, _instance), _p1.GetValue(self), _p2.GetValue(self), _p3.GetValue(self), _p4.GetValue(self));
        }
    }
}
