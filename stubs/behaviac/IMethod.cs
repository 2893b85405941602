// Stands in for the behaviac runtime's behaviac.IMethod: an agent method a tree calls.
namespace behaviac
{
    /// <summary>
    /// AgentMeta keeps one prototype per method id; a tree node clones it and Loads the node's
    /// argument strings into the clone. GetValueObject runs it and gives its result (null for
    /// void methods).
    /// </summary>
    public interface IMethod : IInstanceMember
    {
        IMethod Clone();

        void Load(string instance, string[] paramStrs);

        void Run(Agent self);
    }
}
