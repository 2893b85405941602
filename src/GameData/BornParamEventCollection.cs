using System;
using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The born-param events of an entity, at most one of each type.
    /// </summary>
    public class BornParamEventCollection
    {
        public Dictionary<eBornParamEvent, BornParamEventBase> dictEvents = new Dictionary<eBornParamEvent, BornParamEventBase>();

        /// <summary>The event of a type as T, or null when there is none.</summary>
        public T GetEvent<T>(eBornParamEvent type) where T : BornParamEventBase
        {
            BornParamEventBase ev;
            if (dictEvents.TryGetValue(type, out ev))
                return ev as T;
            return null;
        }

        /// <summary>Makes this hold copies of other's events.</summary>
        public void Overwrite(BornParamEventCollection other)
        {
            dictEvents.Clear();
            foreach (KeyValuePair<eBornParamEvent, BornParamEventBase> kv in other.dictEvents)
            {
                BornParamEventBase copy = (BornParamEventBase)Activator.CreateInstance(kv.Value.GetType());
                copy.Overwrite(kv.Value);
                dictEvents[kv.Key] = copy;
            }
        }
    }
}
