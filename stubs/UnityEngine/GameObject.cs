// Stands in for the Unity engine's UnityEngine.GameObject: a named object with an active flag and a Transform; it draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// A scene object: a name, an active flag and a Transform.
    /// </summary>
    public class GameObject : Object
    {
        private readonly Transform m_transform;
        private bool m_bActive = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        /// <summary>
        /// The object's own active flag.
        /// </summary>
        public bool activeSelf
        {
            get { return m_bActive; }
        }

        /// <summary>
        /// Active when it and every parent up the Transform chain are active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_transform.parent;
                return m_bActive && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            m_bActive = value;
        }
    }
}
