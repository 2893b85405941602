// Stands in for the behaviac runtime's behaviac.IInstanceMember: a value a tree reads from an agent.
namespace behaviac
{
    /// <summary>
    /// A constant, an agent property or a method call, read for one agent.
    /// </summary>
    public interface IInstanceMember
    {
        object GetValueObject(Agent self);
    }
}
