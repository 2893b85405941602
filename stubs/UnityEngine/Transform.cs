// Stands in for the Unity engine's UnityEngine.Transform: holds position, rotation, scale and parent of a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// Position, rotation, scale and parent of a GameObject. Values are kept as set; nothing is rendered.
    /// </summary>
    public class Transform : Component
    {
        private Transform m_parent;

        internal Transform(GameObject gameObject) : base(gameObject)
        {
        }

        public Vector3 position { get; set; } = Vector3.zero;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// The parent Transform, null at the root. A Transform cannot be its own ancestor.
        /// </summary>
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent)
        {
            for (Transform t = parent; t != null; t = t.m_parent)
            {
                if (t == this)
                    throw new System.ArgumentException("A Transform cannot be parented to itself or its child.");
            }
            m_parent = parent;
        }
    }
}
