// Stands in for the behaviac runtime's behaviac.CInstanceProperty<T>: an agent property named in a tree.
namespace behaviac
{
    /// <summary>
    /// Reads (and for an Assignment node writes) a registered property of the agent that the
    /// instance name resolves to; an index of 0 or more names one item of an array-item property.
    /// </summary>
    public class CInstanceProperty<T> : CInstanceMember<T>
    {
        private readonly string m_instance;
        private readonly IProperty m_property;
        private readonly int m_index;

        public CInstanceProperty(string instance, IProperty property, int index)
        {
            m_instance = instance;
            m_property = property;
            m_index = index;
        }

        public override T GetValue(Agent self)
        {
            Agent agent = Utils.GetParentAgent(self, m_instance);
            object value = m_index >= 0 ? m_property.GetValueObject(agent, m_index) : m_property.GetValueObject(agent);
            return (T)value;
        }

        public void SetValue(Agent self, object value)
        {
            Agent agent = Utils.GetParentAgent(self, m_instance);
            if (m_index >= 0)
                m_property.SetValueObject(agent, value, m_index);
            else
                m_property.SetValueObject(agent, value);
        }
    }
}
