// Stands in for the behaviac runtime's behaviac.IProperty: an agent member a tree reads by name.
namespace behaviac
{
    /// <summary>
    /// A registered property of an agent type. Array-item properties are read and set with an
    /// index.
    /// </summary>
    public interface IProperty
    {
        string Name { get; }

        object GetValueObject(Agent self);

        object GetValueObject(Agent self, int index);

        void SetValueObject(Agent self, object value);

        void SetValueObject(Agent self, object value, int index);
    }
}
