// Stands in for the behaviac runtime's behaviac.IInstantiatedVariable: one agent's copy of a tree variable.
namespace behaviac
{
    /// <summary>
    /// Made by ICustomizedProperty.Instantiate. The stand-in's trees declare no variables of their
    /// own, so nothing implements it.
    /// </summary>
    public interface IInstantiatedVariable
    {
    }
}
