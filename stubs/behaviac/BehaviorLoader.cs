// Stands in for the behaviac runtime's behaviac.BehaviorLoader: base of the generated registration.
namespace behaviac
{
    /// <summary>
    /// Load fills AgentMeta with the agents' members; UnLoad undoes the type registrations.
    /// </summary>
    public abstract class BehaviorLoader
    {
        public abstract bool Load();

        public abstract bool UnLoad();
    }
}
