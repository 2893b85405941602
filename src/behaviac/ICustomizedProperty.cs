/*
 * A property that can produce an instantiated variable through Instantiate.
 */
namespace behaviac
{
    public interface ICustomizedProperty : IProperty
    {
        IInstantiatedVariable Instantiate();
    }
}
