using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Overwrite and VerifyOverwrite for the plain containers of snapshotted objects: lists,
    /// arrays, dictionaries and value fields. Overwrite fills the existing container in place,
    /// so holders of the reference keep seeing the same object. Elements are copied by this rule:
    /// values and strings as they are; nested lists, arrays and dictionaries again in place;
    /// objects that have an Overwrite(other) method into an object of the source's runtime type
    /// (the one already there when it has that type); any other object (template and table data)
    /// by reference.
    /// </summary>
    public static class GameDataExtension
    {
        /// <summary>
        /// A value field: the copy is the source value.
        /// </summary>
        public static T Overwrite<T>(T obj, T other) where T : struct
        {
            return other;
        }

        public static List<T> Overwrite<T>(this List<T> obj, List<T> other)
        {
            if (obj == null || other == null || ReferenceEquals(obj, other))
                return obj;
            List<T> old = new List<T>(obj);
            obj.Clear();
            for (int i = 0; i < other.Count; i++)
                obj.Add((T)CopyValue(i < old.Count ? old[i] : default(T), other[i]));
            return obj;
        }

        /// <summary>
        /// The arrays should have the same length (callers make sure of it); with different
        /// lengths only the common part is copied.
        /// </summary>
        public static T[] Overwrite<T>(this T[] obj, T[] other)
        {
            if (obj == null || other == null || ReferenceEquals(obj, other))
                return obj;
            int n = Math.Min(obj.Length, other.Length);
            for (int i = 0; i < n; i++)
                obj[i] = (T)CopyValue(obj[i], other[i]);
            return obj;
        }

        public static Dictionary<K, V> Overwrite<K, V>(this Dictionary<K, V> obj, Dictionary<K, V> other)
        {
            if (obj == null || other == null || ReferenceEquals(obj, other))
                return obj;
            Dictionary<K, V> old = new Dictionary<K, V>(obj);
            obj.Clear();
            foreach (KeyValuePair<K, V> kv in other)
            {
                V current;
                old.TryGetValue(kv.Key, out current);
                obj.Add(kv.Key, (V)CopyValue(current, kv.Value));
            }
            return obj;
        }

        /// <summary>
        /// Reports the first difference: the count, or the first element that differs.
        /// </summary>
        public static void VerifyOverwrite<T>(this List<T> obj, string path, List<T> other)
        {
            VerifyItems(path, obj, other);
        }

        public static void VerifyOverwrite<T>(this T[] obj, string path, T[] other)
        {
            VerifyItems(path, obj, other);
        }

        public static void VerifyOverwrite<K, V>(this Dictionary<K, V> obj, string path, Dictionary<K, V> other)
        {
            if (obj == null || other == null)
            {
                if (obj != other) OverwriteManager.PushErrorOverwrite(path, obj == null ? "null" : "not null", other == null ? "null" : "not null");
                return;
            }
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-Count", path), obj.Count.ToString(), other.Count.ToString());
                return;
            }
            foreach (KeyValuePair<K, V> kv in obj)
            {
                V value;
                if (!other.TryGetValue(kv.Key, out value))
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}[{1}]", path, kv.Key), "has key", "no key");
                    return;
                }
                if (!ValueEquals(kv.Value, value))
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}[{1}]", path, kv.Key), Text(kv.Value), Text(value));
                    return;
                }
            }
        }

        private static void VerifyItems<T>(string path, IList<T> obj, IList<T> other)
        {
            if (obj == null || other == null)
            {
                if (obj != other) OverwriteManager.PushErrorOverwrite(path, obj == null ? "null" : "not null", other == null ? "null" : "not null");
                return;
            }
            if (obj.Count != other.Count)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-Count", path), obj.Count.ToString(), other.Count.ToString());
                return;
            }
            for (int i = 0; i < obj.Count; i++)
            {
                if (!ValueEquals(obj[i], other[i]))
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}[{1}]", path, i), Text(obj[i]), Text(other[i]));
                    return;
                }
            }
        }

        /// <summary>
        /// Values and strings compare by value; objects that were copied (not shared) cannot be
        /// compared by reference and count as equal when their runtime types match.
        /// </summary>
        private static bool ValueEquals(object a, object b)
        {
            if (a == null || b == null)
                return a == b;
            Type type = a.GetType();
            if (type.IsValueType || a is string)
                return a.Equals(b);
            return type == b.GetType();
        }

        private static string Text(object value)
        {
            return value == null ? "null" : value.ToString();
        }

        /// <summary>
        /// The copy of source for a slot that holds current (see the class comment).
        /// </summary>
        private static object CopyValue(object current, object source)
        {
            if (source == null)
                return null;
            Type type = source.GetType();
            if (type.IsValueType || source is string)
                return source;

            object target = current != null && current.GetType() == type ? current : null;
            if (source is Array array)
            {
                Array result = target != null && ((Array)target).Length == array.Length ? (Array)target : Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(CopyValue(result.GetValue(i), array.GetValue(i)), i);
                return result;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)(target ?? Activator.CreateInstance(type));
                List<object> old = new List<object>();
                foreach (object item in list) old.Add(item);
                list.Clear();
                int i = 0;
                foreach (object item in (IList)source)
                {
                    list.Add(CopyValue(i < old.Count ? old[i] : null, item));
                    i++;
                }
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dict = (IDictionary)(target ?? Activator.CreateInstance(type));
                Dictionary<object, object> old = new Dictionary<object, object>();
                foreach (DictionaryEntry e in dict) old[e.Key] = e.Value;
                dict.Clear();
                foreach (DictionaryEntry e in (IDictionary)source)
                {
                    object currentValue;
                    old.TryGetValue(e.Key, out currentValue);
                    dict.Add(e.Key, CopyValue(currentValue, e.Value));
                }
                return dict;
            }

            MethodInfo overwrite = FindOverwrite(type);
            if (overwrite == null)
                return source;
            if (target == null)
                target = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            overwrite.Invoke(target, new object[] { source });
            return target;
        }

        /// <summary>
        /// The public Overwrite(other) of type whose parameter is the most derived one that takes
        /// type itself; null when it has none.
        /// </summary>
        private static MethodInfo FindOverwrite(Type type)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != "Overwrite")
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != 1 || !ps[0].ParameterType.IsAssignableFrom(type))
                    continue;
                if (best == null || best.GetParameters()[0].ParameterType.IsAssignableFrom(ps[0].ParameterType))
                    best = m;
            }
            return best;
        }
    }
}
