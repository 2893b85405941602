// Stands in for the behaviac runtime's value comparers (behaviac.ICompareValue implementations).
using System.Collections;
using System.Reflection;

namespace behaviac
{
    /// <summary>
    /// Compares list items and struct fields by Equals; the generated CompareValue_* classes of
    /// the tree value types are this comparer.
    /// </summary>
    public class CompareValue : ICompareValue
    {
        public bool ItemEqual(IList ll, IList rl, int index)
        {
            return Equals(ll[index], rl[index]);
        }

        public bool MemberEqual<U>(U lo, U ro, FieldInfo field)
        {
            return Equals(field.GetValue(lo), field.GetValue(ro));
        }
    }
}
