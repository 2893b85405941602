// Stands in for the behaviac runtime's behaviac.CMemberArrayItemProperty<T>: one item of an agent's list, registered as "Name[]".
using System;

namespace behaviac
{
    /// <summary>
    /// Read by conditions and method arguments, written by Assignment nodes.
    /// </summary>
    public class CMemberArrayItemProperty<T> : IProperty
    {
        private readonly string m_name;
        private readonly Action<Agent, T, int> m_setter;
        private readonly Func<Agent, int, T> m_getter;

        public CMemberArrayItemProperty(string propertyName, Action<Agent, T, int> setter, Func<Agent, int, T> getter)
        {
            m_name = propertyName;
            m_setter = setter;
            m_getter = getter;
        }

        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// An item needs an index; a tree names it as Name[index].
        /// </summary>
        public object GetValueObject(Agent self)
        {
            throw new InvalidOperationException("behaviac: " + m_name + " needs an index");
        }

        public object GetValueObject(Agent self, int index)
        {
            return m_getter(self, index);
        }

        public void SetValueObject(Agent self, object value)
        {
            throw new InvalidOperationException("behaviac: " + m_name + " needs an index");
        }

        public void SetValueObject(Agent self, object value, int index)
        {
            m_setter(self, (T)value, index);
        }
    }
}
