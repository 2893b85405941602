// Stands in for the behaviac runtime's behaviac.CInstanceConst<T>: a constant written in a tree.
namespace behaviac
{
    public class CInstanceConst<T> : CInstanceMember<T>
    {
        private readonly T m_value;

        public CInstanceConst(T value)
        {
            m_value = value;
        }

        public override T GetValue(Agent self)
        {
            return m_value;
        }
    }
}
