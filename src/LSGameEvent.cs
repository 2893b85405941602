/*
 * Base for scripted match events. Start stores the first configuration string as eventType and
 * passes the remaining strings to OnStart. Stop and Update forward to OnStop and to OnUpdate,
 * which does nothing unless a subclass overrides it.
 */
using System.Collections.Generic;
using System.Linq;

namespace BattleLogic
{
    public abstract class LSGameEvent : LSBase
    {
        public LSGameEvent(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// An empty list makes events[0] throw. A list of one element gives OnStart an empty list.
        /// </summary>
        public void Start(List<string> events)
        {
            this.eventType = events[0];
            OnStart(events.Skip(1).Take(events.Count - 1).ToList());
        }

        public void Stop()
        {
            OnStop();
        }

        public void Update()
        {
            OnUpdate();
        }

        protected string eventType;

        protected abstract void OnStart(List<string> events);

        protected abstract void OnStop();

        protected virtual void OnUpdate()
        {
            
        }
    }
}
