/*
 * Equality checks for one list index, and for one reflected field of two values.
 */
using System.Collections;
using System.Reflection;

namespace behaviac
{
    public interface ICompareValue
    {
        bool ItemEqual(IList ll, IList rl, int index);
        bool MemberEqual<U>(U lo, U ro, FieldInfo field);
    }
}
