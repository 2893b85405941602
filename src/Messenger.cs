using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// Event hub keyed by enum members: listeners added for an event are called by Broadcast of
    /// that event with the same argument types, in the order they were added. Each LSGame has its
    /// own (GameMessenger), so listeners stay within one game; Global.Messenger is the one for the
    /// whole program. Members of different enums are different events even when their numbers
    /// are equal.
    /// </summary>
    public class Messenger
    {
        private readonly Dictionary<Enum, Delegate> m_eventTable = new Dictionary<Enum, Delegate>();

        public void AddListener(Enum eventType, Callback handler) { Add(eventType, handler); }
        public void AddListener<T>(Enum eventType, Callback<T> handler) { Add(eventType, handler); }
        public void AddListener<T, U>(Enum eventType, Callback<T, U> handler) { Add(eventType, handler); }
        public void AddListener<T, U, V>(Enum eventType, Callback<T, U, V> handler) { Add(eventType, handler); }
        public void AddListener<T, U, V, X>(Enum eventType, Callback<T, U, V, X> handler) { Add(eventType, handler); }

        public void RemoveListener(Enum eventType, Callback handler) { Remove(eventType, handler); }
        public void RemoveListener<T>(Enum eventType, Callback<T> handler) { Remove(eventType, handler); }
        public void RemoveListener<T, U>(Enum eventType, Callback<T, U> handler) { Remove(eventType, handler); }
        public void RemoveListener<T, U, V>(Enum eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }
        public void RemoveListener<T, U, V, X>(Enum eventType, Callback<T, U, V, X> handler) { Remove(eventType, handler); }

        /// <summary>
        /// Removes handlerRemove whatever its argument types.
        /// </summary>
        public void RemoveListenerAll(Enum eventType, Delegate handlerRemove) { Remove(eventType, handlerRemove); }

        public void Broadcast(Enum eventType)
        {
            Delegate d = Find(eventType, typeof(Callback));
            if (d != null) ((Callback)d)();
        }

        public void Broadcast<T>(Enum eventType, T arg1)
        {
            Delegate d = Find(eventType, typeof(Callback<T>));
            if (d != null) ((Callback<T>)d)(arg1);
        }

        /// <summary>A number given as the event is the DgMsgID of that number.</summary>
        public void Broadcast<T>(int eventType, T arg1) { Broadcast<T>((DgMsgID)eventType, arg1); }

        public void Broadcast<T, U>(Enum eventType, T arg1, U arg2)
        {
            Delegate d = Find(eventType, typeof(Callback<T, U>));
            if (d != null) ((Callback<T, U>)d)(arg1, arg2);
        }

        public void Broadcast<T, U, V>(Enum eventType, T arg1, U arg2, V arg3)
        {
            Delegate d = Find(eventType, typeof(Callback<T, U, V>));
            if (d != null) ((Callback<T, U, V>)d)(arg1, arg2, arg3);
        }

        public void Broadcast<T, U, V, X>(Enum eventType, T arg1, U arg2, V arg3, X arg4)
        {
            Delegate d = Find(eventType, typeof(Callback<T, U, V, X>));
            if (d != null) ((Callback<T, U, V, X>)d)(arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// An event keeps one signature: a listener with other argument types is refused with an
        /// error.
        /// </summary>
        private void Add(Enum eventType, Delegate handler)
        {
            if (eventType == null || handler == null)
                return;
            Delegate d;
            if (m_eventTable.TryGetValue(eventType, out d) && d != null)
            {
                if (d.GetType() != handler.GetType())
                {
                    LSLog.LogError(string.Format("Messenger: listener for {0} has signature {1}, event has {2}", eventType, handler.GetType(), d.GetType()));
                    return;
                }
                m_eventTable[eventType] = Delegate.Combine(d, handler);
            }
            else
            {
                m_eventTable[eventType] = handler;
            }
        }

        private void Remove(Enum eventType, Delegate handler)
        {
            if (eventType == null || handler == null)
                return;
            Delegate d;
            if (!m_eventTable.TryGetValue(eventType, out d) || d == null)
                return;
            if (d.GetType() != handler.GetType())
            {
                // The same method given as another delegate type (a method group passed as a
                // plain Delegate) is removed as the listeners' type; another signature is not.
                try { handler = Delegate.CreateDelegate(d.GetType(), handler.Target, handler.Method); }
                catch (ArgumentException) { return; }
            }
            d = Delegate.Remove(d, handler);
            if (d == null)
                m_eventTable.Remove(eventType);
            else
                m_eventTable[eventType] = d;
        }

        /// <summary>
        /// The listeners of eventType, or null when there are none. A broadcast whose argument
        /// types differ from the listeners' is an error and reaches nobody.
        /// </summary>
        private Delegate Find(Enum eventType, Type callbackType)
        {
            Delegate d;
            if (eventType == null || !m_eventTable.TryGetValue(eventType, out d) || d == null)
                return null;
            if (d.GetType() != callbackType)
            {
                LSLog.LogError(string.Format("Messenger: broadcast of {0} as {1}, listeners are {2}", eventType, callbackType, d.GetType()));
                return null;
            }
            return d;
        }
    }
}
