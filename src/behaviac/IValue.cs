/*
 * A value that logs itself for an agent under a name, optionally forced.
 */
namespace behaviac
{
    public interface IValue
    {
        void Log(Agent agent, string name, bool bForce);
    }
}
