// Stands in for the Unity engine's UnityEngine.Object: the base of engine objects, with a name and an instance id.
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Base of engine objects: a name and an id unique within the process.
    /// </summary>
    public class Object
    {
        private static int s_nLastInstanceID = 0;
        private readonly int m_nInstanceID;

        public Object()
        {
            m_nInstanceID = Interlocked.Increment(ref s_nLastInstanceID);
        }

        /// <summary>
        /// The object's name.
        /// </summary>
        public virtual string name { get; set; } = string.Empty;

        /// <summary>
        /// An id given once at creation, different for every object.
        /// </summary>
        public int GetInstanceID()
        {
            return m_nInstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }
}
