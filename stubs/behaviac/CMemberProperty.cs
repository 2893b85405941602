// Stands in for the behaviac runtime's behaviac.CMemberProperty<T>: an agent field or property registered for trees.
using System;

namespace behaviac
{
    /// <summary>
    /// Trees here only read properties, so the setter is accepted and not kept.
    /// </summary>
    public class CMemberProperty<T> : IProperty
    {
        private readonly string m_name;
        private readonly Func<Agent, T> m_getter;

        public CMemberProperty(string propertyName, Action<Agent, T> setter, Func<Agent, T> getter)
        {
            m_name = propertyName;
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
    }
}
