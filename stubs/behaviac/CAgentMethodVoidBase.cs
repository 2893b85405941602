// Stands in for the behaviac runtime's behaviac.CAgentMethodVoidBase: an agent method without a result.
namespace behaviac
{
    public abstract class CAgentMethodVoidBase : IMethod
    {
        protected string _instance = "Self";

        protected CAgentMethodVoidBase()
        {
        }

        protected CAgentMethodVoidBase(CAgentMethodVoidBase rhs)
        {
            _instance = rhs._instance;
        }

        public abstract IMethod Clone();

        public abstract void Load(string instance, string[] paramStrs);

        public abstract void Run(Agent self);

        /// <summary>
        /// Runs the method; there is no result, so null.
        /// </summary>
        public object GetValueObject(Agent self)
        {
            Run(self);
            return null;
        }
    }
}
