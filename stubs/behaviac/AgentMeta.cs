// Stands in for the behaviac runtime's behaviac.AgentMeta: the members trees may use, per agent type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace behaviac
{
    /// <summary>
    /// The generated BehaviorLoaderImplement fills one meta per agent type, keyed by a number, with
    /// properties and method prototypes under fixed ids, and registers the type names that tree
    /// files use. A tree file names its agent type and the key of that type's meta; its nodes name
    /// methods by id and properties by name or id.
    /// </summary>
    public class AgentMeta
    {
        public static uint TotalSignature { get; set; }

        public static Dictionary<uint, AgentMeta> _AgentMetas_ = new Dictionary<uint, AgentMeta>();

        private static readonly Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();
        private static bool s_loaded;

        /// <summary>
        /// The meta of the tree being loaded; property names in argument strings resolve against it.
        /// </summary>
        private static AgentMeta s_loadingMeta;

        private readonly uint m_signature;
        private readonly Dictionary<uint, IProperty> m_properties = new Dictionary<uint, IProperty>();
        private readonly Dictionary<uint, IMethod> m_methods = new Dictionary<uint, IMethod>();

        public AgentMeta(uint signature)
        {
            m_signature = signature;
        }

        public void RegisterMemberProperty(uint propId, IProperty property)
        {
            m_properties[propId] = property;
        }

        public void RegisterMethod(uint methodId, IMethod method)
        {
            m_methods[methodId] = method;
        }

        public static void Register<T>(string typeName)
        {
            s_typesByName[typeName] = typeof(T);
        }

        public static void UnRegister<T>(string typeName)
        {
            s_typesByName.Remove(typeName);
        }

        /// <summary>
        /// Runs the generated registration once, before the first tree is loaded.
        /// </summary>
        internal static void EnsureLoaded()
        {
            if (s_loaded)
                return;
            s_loaded = true;
            new BehaviorLoaderImplement().Load();
        }

        internal static Type GetRegisteredType(string typeName)
        {
            Type type;
            return typeName != null && s_typesByName.TryGetValue(typeName, out type) ? type : null;
        }

        internal static AgentMeta LoadingMeta
        {
            get { return s_loadingMeta; }
            set { s_loadingMeta = value; }
        }

        /// <summary>
        /// A method written as "Self.Type::Name#id(arg, arg)" (or "...::id(...)"): the prototype
        /// with that id is cloned and given the argument strings.
        /// </summary>
        internal IMethod ParseMethod(string text)
        {
            int open = text.IndexOf('(');
            int close = text.LastIndexOf(')');
            if (open < 0 || close < open)
                throw new FormatException("behaviac: not a method call: " + text);
            string head = text.Substring(0, open).Trim();
            string instance;
            string member = SplitMember(head, out instance);
            IMethod proto;
            if (!m_methods.TryGetValue(ParseId(member), out proto))
                throw new FormatException("behaviac: no method " + member + " in meta " + m_signature);
            IMethod method = proto.Clone();
            method.Load(instance, SplitArgs(text.Substring(open + 1, close - open - 1)));
            return method;
        }

        /// <summary>
        /// An argument string: a property "Self.Type::Name" (optionally "Name[index]", or with a
        /// leading type word as exported trees write it) or a constant of type T.
        /// </summary>
        public static IInstanceMember ParseProperty<T>(string value)
        {
            string text = value.Trim();
            if (text.IndexOf("::", StringComparison.Ordinal) >= 0 && !text.StartsWith("{", StringComparison.Ordinal) && !text.StartsWith("\"", StringComparison.Ordinal))
            {
                int space = text.LastIndexOf(' ');
                if (space >= 0)
                    text = text.Substring(space + 1);
                string instance;
                string member = SplitMember(text, out instance);
                int index = -1;
                int bracket = member.IndexOf('[');
                if (bracket >= 0)
                {
                    index = int.Parse(member.Substring(bracket + 1, member.IndexOf(']') - bracket - 1), CultureInfo.InvariantCulture);
                    member = member.Substring(0, bracket) + "[]";
                }
                if (s_loadingMeta == null)
                    throw new InvalidOperationException("behaviac: property " + text + " outside a tree load");
                return new CInstanceProperty<T>(instance, s_loadingMeta.FindProperty(member), index);
            }
            return new CInstanceConst<T>((T)ParseValue(typeof(T), text));
        }

        private IProperty FindProperty(string member)
        {
            IProperty property;
            int hash = member.IndexOf('#');
            if (hash >= 0 || (member.Length > 0 && char.IsDigit(member[0])))
            {
                if (m_properties.TryGetValue(ParseId(member), out property))
                    return property;
            }
            else
            {
                foreach (IProperty p in m_properties.Values)
                {
                    if (p.Name == member)
                        return p;
                }
            }
            throw new FormatException("behaviac: no property " + member + " in meta " + m_signature);
        }

        /// <summary>
        /// "Self.EntityAgent::Name" gives "Name", with "Self" as the instance.
        /// </summary>
        private static string SplitMember(string text, out string instance)
        {
            int sep = text.LastIndexOf("::", StringComparison.Ordinal);
            string owner = sep >= 0 ? text.Substring(0, sep) : "";
            int dot = owner.IndexOf('.');
            instance = dot >= 0 ? owner.Substring(0, dot) : "Self";
            return sep >= 0 ? text.Substring(sep + 2) : text;
        }

        private static uint ParseId(string member)
        {
            int hash = member.IndexOf('#');
            return uint.Parse(hash >= 0 ? member.Substring(hash + 1) : member, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits on the commas (or the given separator) that are outside braces and quotes.
        /// </summary>
        internal static string[] SplitArgs(string text, char separator = ',')
        {
            List<string> parts = new List<string>();
            if (text.Trim().Length == 0)
                return parts.ToArray();
            int depth = 0;
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                if (c == '"')
                    quoted = !quoted;
                else if (!quoted && c == '{')
                    depth++;
                else if (!quoted && c == '}')
                    depth--;
                else if (!quoted && depth == 0 && c == separator)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start).Trim());
            return parts.ToArray();
        }

        /// <summary>
        /// A constant as trees write it: numbers, true/false, enum member names (a "Type." prefix
        /// is allowed), strings (quotes optional), structs as "{x=1;y=2;}" and lists as
        /// "count:item|item".
        /// </summary>
        internal static object ParseValue(Type type, string text)
        {
            text = text.Trim();
            if (text.StartsWith("const ", StringComparison.Ordinal))
            {
                string[] words = text.Split(new[] { ' ' }, 3);
                text = words.Length == 3 ? words[2].Trim() : "";
            }
            if (type == typeof(string))
                return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
            if (type == typeof(object))
            {
                int number;
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    return number;
                return ParseValue(typeof(string), text);
            }
            if (type.IsEnum)
            {
                int sep = Math.Max(text.LastIndexOf('.'), text.LastIndexOf(':'));
                return Enum.Parse(type, sep >= 0 ? text.Substring(sep + 1) : text);
            }
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsPrimitive)
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (typeof(IList).IsAssignableFrom(type))
                return ParseList(type, text);
            if (type.IsValueType && text.StartsWith("{", StringComparison.Ordinal))
                return ParseStruct(type, text);
            throw new FormatException("behaviac: cannot read " + type.Name + " from \"" + text + "\"");
        }

        private static object ParseList(Type type, string text)
        {
            Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
            Type listType = type.IsInterface ? typeof(List<>).MakeGenericType(itemType) : type;
            IList list = (IList)Activator.CreateInstance(listType);
            int colon = text.IndexOf(':');
            string items = colon >= 0 ? text.Substring(colon + 1) : text;
            foreach (string item in SplitArgs(items, '|'))
                list.Add(ParseValue(itemType, item));
            return list;
        }

        private static object ParseStruct(Type type, string text)
        {
            object value = Activator.CreateInstance(type);
            string body = text.Substring(1, text.LastIndexOf('}') - 1);
            foreach (string pair in SplitArgs(body, ';'))
            {
                int eq = pair.IndexOf('=');
                if (eq < 0)
                    continue;
                FieldInfo field = type.GetField(pair.Substring(0, eq).Trim(), BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                    throw new FormatException("behaviac: " + type.Name + " has no field " + pair);
                field.SetValue(value, ParseValue(field.FieldType, pair.Substring(eq + 1)));
            }
            return value;
        }
    }
}
