/*
 * Holds two static helpers: a stable bottom-up merge sort for lists, and a reflection-based dump
 * of an object's public fields and properties into a StringBuilder. The dump recurses through
 * PrintObject and PrintValue, passing a depth that sets the indent and stops nesting after one
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace BattleLogic
{
    public static class LSUtils
    {
        /// <summary>
        /// Sorts list in place, stably: items the comparison calls equal keep their order, so every
        /// client gets the same order from the same list (List.Sort does not promise that).
        /// </summary>
        public static void Sort<T>(List<T> list, Comparison<T> comparison)
        {
            if (list == null || list.Count < 2)
                return;
            // Works on an array copy and a buffer of the same size. Each pass merges neighbouring
            // sorted runs of length width from items into buffer, and then the two arrays swap
            // roles.
            T[] items = list.ToArray();
            T[] buffer = new T[items.Length];
            // Widths double as 1, 2, 4, and so on. With 5 items the passes use widths 1, 2 and 4,
            // and the last pass merges the runs [0,4) and [4,5).
            for (int width = 1; width < items.Length; width *= 2)
            {
                for (int left = 0; left < items.Length; left += 2 * width)
                {
                    // mid and right are clamped to the length. A trailing run with no partner (mid
                    // equals Length) is copied through unchanged by the i loop.
                    int mid = Math.Min(left + width, items.Length);
                    int right = Math.Min(left + 2 * width, items.Length);
                    int i = left, j = mid, k = left;
                    // The right item is taken only when it is strictly smaller, so on ties the
                    // earlier left item goes first; this is what keeps the sort stable.
                    while (i < mid && j < right)
                        buffer[k++] = comparison(items[j], items[i]) < 0 ? items[j++] : items[i++];
                    while (i < mid) buffer[k++] = items[i++];
                    while (j < right) buffer[k++] = items[j++];
                }
                T[] swap = items;
                items = buffer;
                buffer = swap;
            }
            // After the final swap, items holds the fully merged order, which is written back into
            // the caller's list in place.
            for (int n = 0; n < items.Length; n++)
                list[n] = items[n];
        }

        /// <summary>
        /// Appends "name:value" lines for the public fields and readable properties of obj as
        /// declared by type, going one level into collections and nested objects.
        /// </summary>
        public static void PrintObject(Type type, object obj, StringBuilder sb)
        {
            PrintObject(type, obj, sb, 0);
        }

        private static void PrintObject(Type type, object obj, StringBuilder sb, int depth)
        {
            string indent = new string(' ', depth * 2);
            if (obj == null)
            {
                sb.Append(indent).Append("null\n");
                return;
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                PrintValue(f.Name, f.FieldType, f.GetValue(obj), sb, depth);
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Indexed properties are skipped because GetValue with no index arguments cannot
                // read them.
                if (!p.CanRead || p.GetIndexParameters().Length > 0)
                    continue;
                PrintValue(p.Name, p.PropertyType, p.GetValue(obj, null), sb, depth);
            }
        }

        private static void PrintValue(string name, Type type, object value, StringBuilder sb, int depth)
        {
            string indent = new string(' ', depth * 2);
            // At depth 1 every member is printed with ToString. Collections met at depth 0 list
            // their items the same way, so output goes at most one level below the top object.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string || depth >= 1)
            {
                sb.Append(indent).Append(name).Append(':').Append(value == null ? "null" : value.ToString()).Append('\n');
                return;
            }
            if (value is IEnumerable items)
            {
                sb.Append(indent).Append(name).Append(":[\n");
                foreach (object item in items)
                    sb.Append(indent).Append("  ").Append(item == null ? "null" : item.ToString()).Append('\n');
                sb.Append(indent).Append("]\n");
                return;
            }
            sb.Append(indent).Append(name).Append(":{\n");
            PrintObject(value.GetType(), value, sb, depth + 1);
            sb.Append(indent).Append("}\n");
        }
    }
}
