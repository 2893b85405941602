// Stands in for the behaviac runtime's behaviac.ComparerRegister: how condition nodes compare values of a type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace behaviac
{
    /// <summary>
    /// A registered struct compares field by field through its comparer; anything else by Equals.
    /// </summary>
    public static class ComparerRegister
    {
        private static readonly Dictionary<Type, ICompareValue> s_comparers = new Dictionary<Type, ICompareValue>();

        public static void RegisterType<T, TCompare>() where TCompare : ICompareValue, new()
        {
            s_comparers[typeof(T)] = new TCompare();
        }

        internal static bool ValueEqual(object lo, object ro)
        {
            if (lo == null || ro == null)
                return lo == ro;
            ICompareValue comparer;
            Type type = lo.GetType();
            if (type == ro.GetType() && type.IsValueType && !type.IsEnum && s_comparers.TryGetValue(type, out comparer))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!comparer.MemberEqual(lo, ro, field))
                        return false;
                }
                return true;
            }
            return lo.Equals(ro);
        }
    }
}
