/*
 * Routes program-wide events through one BattleLogic.Messenger held in a static field, so every
 * caller in the process adds, removes and broadcasts on the same instance. Each wrapper passes its
 * event type, handler or arguments straight through. The overloads keep the no-, one- and
 * two-argument forms apart by delegate type.
 */
using System;
using BattleLogic;

namespace Global
{
    /// <summary>
    /// The program-wide event hub (the game client's UI and services listen here), as opposed to
    /// each LSGame's own GameMessenger. Same rules as BattleLogic.Messenger.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Readonly and created once, when the class is first used, so every wrapper below reaches
        /// this same instance.
        /// </summary>
        private static readonly BattleLogic.Messenger s_messenger = new BattleLogic.Messenger();

        public static void AddListener(Enum eventType, Callback handler) { s_messenger.AddListener(eventType, handler); }
        public static void AddListener<T>(Enum eventType, Callback<T> handler) { s_messenger.AddListener(eventType, handler); }
        public static void AddListener<T, U>(Enum eventType, Callback<T, U> handler) { s_messenger.AddListener(eventType, handler); }

        public static void RemoveListener(Enum eventType, Callback handler) { s_messenger.RemoveListener(eventType, handler); }
        public static void RemoveListener<T>(Enum eventType, Callback<T> handler) { s_messenger.RemoveListener(eventType, handler); }
        public static void RemoveListener<T, U>(Enum eventType, Callback<T, U> handler) { s_messenger.RemoveListener(eventType, handler); }

        public static void Broadcast(Enum eventType) { s_messenger.Broadcast(eventType); }
        public static void Broadcast<T>(Enum eventType, T arg1) { s_messenger.Broadcast(eventType, arg1); }
        public static void Broadcast<T, U>(Enum eventType, T arg1, U arg2) { s_messenger.Broadcast(eventType, arg1, arg2); }
    }
}
