// Stands in for the behaviac runtime's behaviac.CAgentMethodBase<T>: an agent method with a result.
namespace behaviac
{
    /// <summary>
    /// Run stores the result in _returnValue.value; GetValueObject runs and hands it back.
    /// _instance names the agent the method runs on ("Self" for the tree's own agent).
    /// </summary>
    public abstract class CAgentMethodBase<T> : IMethod
    {
        /// <summary>
        /// Holds the result of the last Run.
        /// </summary>
        public class ReturnValue
        {
            public T value;
        }

        protected string _instance = "Self";
        protected ReturnValue _returnValue = new ReturnValue();

        protected CAgentMethodBase()
        {
        }

        protected CAgentMethodBase(CAgentMethodBase<T> rhs)
        {
            _instance = rhs._instance;
        }

        public abstract IMethod Clone();

        public abstract void Load(string instance, string[] paramStrs);

        public abstract void Run(Agent self);

        public object GetValueObject(Agent self)
        {
            Run(self);
            return _returnValue.value;
        }
    }
}
