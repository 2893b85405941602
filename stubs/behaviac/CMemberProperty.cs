// Stands in for the behaviac runtime's behaviac.CMemberProperty<T>: an agent field or property registered for trees.
using System;

namespace behaviac
{
    /// <summary>
    /// Read by conditions and method arguments, written by Assignment nodes.
    /// </summary>
    public class CMemberProperty<T> : IProperty
    {
        private readonly string m_name;
        private readonly Action<Agent, T> m_setter;
        private readonly Func<Agent, T> m_getter;

        public CMemberProperty(string propertyName, Action<Agent, T> setter, Func<Agent, T> getter)
        {
            m_name = propertyName;
            m_setter = setter;
            m_getter = getter;
        }

        public string Name
        {
            get { return m_name; }
        }

        public object GetValueObject(Agent self)
        {
            return m_getter(self);
        }

        /// <summary>
        /// Not an array: the index is ignored.
        /// </summary>
        public object GetValueObject(Agent self, int index)
        {
            return m_getter(self);
        }

        public void SetValueObject(Agent self, object value)
        {
            m_setter(self, (T)value);
        }

        /// <summary>
        /// Not an array: the index is ignored.
        /// </summary>
        public void SetValueObject(Agent self, object value, int index)
        {
            m_setter(self, (T)value);
        }
    }
}
