// Stands in for the Unity engine's UnityEngine.Component: something attached to a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// A part attached to a GameObject; its name is the GameObject's name.
    /// </summary>
    public class Component : Object
    {
        private readonly GameObject m_gameObject;

        protected Component(GameObject gameObject)
        {
            m_gameObject = gameObject;
        }

        /// <summary>
        /// The GameObject this component is attached to.
        /// </summary>
        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        /// <summary>
        /// The Transform of the GameObject this component is attached to.
        /// </summary>
        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }
    }
}
