// Stands in for the behaviac runtime's behaviac.CInstanceMember<T>: a typed tree value.
namespace behaviac
{
    /// <summary>
    /// AgentMeta.ParseProperty&lt;T&gt; returns one of these (a constant or a property), so the
    /// generated method classes can cast it back and read a T without boxing.
    /// </summary>
    public abstract class CInstanceMember<T> : IInstanceMember
    {
        public abstract T GetValue(Agent self);

        public object GetValueObject(Agent self)
        {
            return GetValue(self);
        }
    }
}
