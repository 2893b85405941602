// Stands in for the behaviac runtime's behaviour-tree nodes, as loaded from an exported XML tree.
using System;
using System.Collections.Generic;
using System.Xml;

namespace behaviac
{
    /// <summary>
    /// One node of a loaded tree, shared by every agent that runs it. The kinds are the plain ones:
    /// Selector, Sequence, Condition, Action and Assignment (Opl, a property, takes the value of
    /// Opr: a constant, a property or a method call) under one root "behavior" element, e.g.
    /// <code>
    /// &lt;behavior name="Monster/simple_EntityAgent" agenttype="EntityAgent" agentmeta="233220660"&gt;
    ///   &lt;node class="Condition"&gt;
    ///     &lt;property Opl="Self.EntityAgent::IsCurTargtNull#124023757()" /&gt;
    ///     &lt;property Operator="Equal" /&gt;
    ///     &lt;property Opr="false" /&gt;
    ///   &lt;/node&gt;
    /// &lt;/behavior&gt;
    /// </code>
    /// agentmeta is the key of the agent type's AgentMeta; methods are named by their registered
    /// id (the name before '#' is for the reader), properties by name.
    /// </summary>
    public class BehaviorNode
    {
        private readonly string m_kind;
        private readonly List<BehaviorNode> m_children = new List<BehaviorNode>();
        private string m_agentType;
        private IInstanceMember m_left;
        private EOperatorType m_operator = EOperatorType.E_INVALID;
        private IInstanceMember m_right;
        private string m_rightText;
        private IMethod m_method;
        private EBTStatus m_resultOption = EBTStatus.BT_INVALID;

        private BehaviorNode(string kind)
        {
            m_kind = kind;
        }

        internal string Kind
        {
            get { return m_kind; }
        }

        internal List<BehaviorNode> Children
        {
            get { return m_children; }
        }

        /// <summary>
        /// The type name (as AgentMeta.Register gave it) of the agents the tree is made for.
        /// </summary>
        internal string AgentType
        {
            get { return m_agentType; }
        }

        /// <summary>
        /// Reads a tree file; the members its nodes name are resolved now, so a wrong id fails
        /// here rather than while the tree runs.
        /// </summary>
        internal static BehaviorNode LoadTree(string file, byte[] bytes)
        {
            XmlDocument doc = new XmlDocument();
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes))
                doc.Load(stream);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "behavior")
                throw new FormatException("behaviac: " + file + " has no behavior element");
            AgentMeta.EnsureLoaded();
            AgentMeta meta;
            if (!AgentMeta._AgentMetas_.TryGetValue(uint.Parse(root.GetAttribute("agentmeta")), out meta))
                throw new FormatException("behaviac: " + file + " names an unknown agentmeta");
            BehaviorNode tree = new BehaviorNode("behavior");
            tree.m_agentType = root.GetAttribute("agenttype");
            AgentMeta.LoadingMeta = meta;
            try
            {
                tree.LoadChildren(root, meta);
            }
            finally
            {
                AgentMeta.LoadingMeta = null;
            }
            return tree;
        }

        private void LoadChildren(XmlElement element, AgentMeta meta)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement e = child as XmlElement;
                if (e != null && e.Name == "node")
                    m_children.Add(Load(e, meta));
            }
        }

        private static BehaviorNode Load(XmlElement element, AgentMeta meta)
        {
            BehaviorNode node = new BehaviorNode(element.GetAttribute("class"));
            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement e = child as XmlElement;
                if (e == null || e.Name != "property")
                    continue;
                foreach (XmlAttribute a in e.Attributes)
                    properties[a.Name] = a.Value;
            }
            string text;
            switch (node.m_kind)
            {
                case "Selector":
                case "Sequence":
                    node.LoadChildren(element, meta);
                    break;
                case "Condition":
                    node.m_left = ParseMember(meta, properties["Opl"]);
                    if (properties.TryGetValue("Operator", out text))
                        node.m_operator = (EOperatorType)Enum.Parse(typeof(EOperatorType), "E_" + text.ToUpperInvariant());
                    if (properties.TryGetValue("Opr", out text))
                    {
                        if (text.IndexOf("::", StringComparison.Ordinal) >= 0)
                            node.m_right = ParseMember(meta, text);
                        else
                            node.m_rightText = text;
                    }
                    break;
                case "Action":
                    node.m_method = meta.ParseMethod(properties["Method"]);
                    if (properties.TryGetValue("ResultOption", out text))
                        node.m_resultOption = (EBTStatus)Enum.Parse(typeof(EBTStatus), text);
                    break;
                case "Assignment":
                    node.m_left = AgentMeta.ParseProperty<object>(properties["Opl"]);
                    if (!(node.m_left is CInstanceProperty<object>))
                        throw new FormatException("behaviac: an Assignment sets a property, not " + properties["Opl"]);
                    text = properties["Opr"];
                    if (text.IndexOf("::", StringComparison.Ordinal) >= 0)
                        node.m_right = ParseMember(meta, text);
                    else
                        node.m_rightText = text;
                    break;
                default:
                    throw new FormatException("behaviac: unknown node class " + node.m_kind);
            }
            return node;
        }

        private static IInstanceMember ParseMember(AgentMeta meta, string text)
        {
            if (text.IndexOf('(') >= 0)
                return meta.ParseMethod(text);
            return AgentMeta.ParseProperty<object>(text);
        }

        /// <summary>
        /// A condition holds when its left value compares to the right one by the operator; with
        /// no operator, when the left value is true.
        /// </summary>
        internal bool Evaluate(Agent agent)
        {
            object left = m_left.GetValueObject(agent);
            if (m_operator == EOperatorType.E_INVALID)
                return left is bool && (bool)left;
            object right;
            if (m_right != null)
                right = m_right.GetValueObject(agent);
            else
                right = left == null ? null : AgentMeta.ParseValue(left.GetType(), m_rightText);
            switch (m_operator)
            {
                case EOperatorType.E_EQUAL:
                    return ComparerRegister.ValueEqual(left, right);
                case EOperatorType.E_NOTEQUAL:
                    return !ComparerRegister.ValueEqual(left, right);
            }
            IComparable comparable = left as IComparable;
            if (comparable == null || right == null)
                return false;
            int order = comparable.CompareTo(right);
            switch (m_operator)
            {
                case EOperatorType.E_GREATER:
                    return order > 0;
                case EOperatorType.E_GREATEREQUAL:
                    return order >= 0;
                case EOperatorType.E_LESS:
                    return order < 0;
                case EOperatorType.E_LESSEQUAL:
                    return order <= 0;
            }
            throw new InvalidOperationException("behaviac: " + m_operator + " is not a comparison");
        }

        /// <summary>
        /// Sets the property to the right value; a constant is read as the property's type (of
        /// its value now; a property without a value takes text).
        /// </summary>
        internal void Assign(Agent agent)
        {
            object value;
            if (m_right != null)
            {
                value = m_right.GetValueObject(agent);
            }
            else
            {
                object current = m_left.GetValueObject(agent);
                value = AgentMeta.ParseValue(current == null ? typeof(string) : current.GetType(), m_rightText);
            }
            ((CInstanceProperty<object>)m_left).SetValue(agent, value);
        }

        /// <summary>
        /// An action calls its method. A ResultOption other than BT_INVALID is the node's status
        /// whatever the method returns (so a tree can step a long action once per tick and still
        /// look at its conditions again); without one, a method returning EBTStatus gives the
        /// status and any other method (or BT_INVALID) gives BT_SUCCESS.
        /// </summary>
        internal EBTStatus RunAction(Agent agent)
        {
            object result = m_method.GetValueObject(agent);
            if (m_resultOption != EBTStatus.BT_INVALID)
                return m_resultOption;
            if (result is EBTStatus && (EBTStatus)result != EBTStatus.BT_INVALID)
                return (EBTStatus)result;
            return EBTStatus.BT_SUCCESS;
        }
    }
}
