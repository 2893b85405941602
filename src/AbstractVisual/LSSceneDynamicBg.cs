/*
 * Plain class whose only member, a virtual Update, has an empty body here.
 */
using UnityEngine;

namespace AbstractVisual
{
    public class LSSceneDynamicBg
    {
        public virtual void Update()
        {
        }
    }
}
