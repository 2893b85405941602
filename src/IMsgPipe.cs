using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// A node of the message tree. A pipe keeps handlers by message id (RegisterMsg) and the pipes
    /// plugged into it (PlugInMsgPipe). ProcessMsg runs this pipe's handlers first; a message they
    /// consumed stops there. Otherwise it goes on in the given direction: down to the plugged-in
    /// pipes in the order they were plugged in (subclasses add their current sub-state), up to
    /// the pipe this one is plugged into (subclasses add their parent state) after this pipe's own
    /// parts, or only to this pipe's own parts for the self directions. A handler consumes its
    /// message unless it calls SetDoEventReturnFlag(false).
    /// </summary>
    public abstract class IMsgPipe
    {
        /// <summary>
        /// Deeper than this a message is dropped with an error, which stops a pipe tree that
        /// loops back on itself.
        /// </summary>
        private const int MAX_DISPATCH_DEPTH = 64;

        [DeepCopy.IgnoreSnapshot]
        private Dictionary<int, List<Delegate>> m_msgHandlers = new Dictionary<int, List<Delegate>>();

        [DeepCopy.IgnoreSnapshot]
        private List<IMsgPipe> m_pipes = new List<IMsgPipe>();

        [DeepCopy.IgnoreSnapshot]
        private IMsgPipe m_parentPipe;

        [DeepCopy.IgnoreSnapshot]
        private bool m_bDoEventReturn = true;

        #region 注册
        public void RegisterMsg(int msgId, MsgCallback callback) { AddHandler(msgId, callback); }
        public void RegisterMsg<T>(int msgId, MsgCallback<T> callback) { AddHandler(msgId, callback); }
        public void RegisterMsg<T, U>(int msgId, MsgCallback<T, U> callback) { AddHandler(msgId, callback); }
        public void RegisterMsg<T, U, V>(int msgId, MsgCallback<T, U, V> callback) { AddHandler(msgId, callback); }
        public void RegisterMsg<T, U, V, X>(int msgId, MsgCallback<T, U, V, X> callback) { AddHandler(msgId, callback); }

        /// <summary>
        /// The same for an id given as an enum member; the id is its number.
        /// </summary>
        public void RegisterMsg(Enum msgId, MsgCallback callback) { AddHandler(Convert.ToInt32(msgId), callback); }
        public void RegisterMsg<T>(Enum msgId, MsgCallback<T> callback) { AddHandler(Convert.ToInt32(msgId), callback); }
        public void RegisterMsg<T, U>(Enum msgId, MsgCallback<T, U> callback) { AddHandler(Convert.ToInt32(msgId), callback); }
        public void RegisterMsg<T, U, V>(Enum msgId, MsgCallback<T, U, V> callback) { AddHandler(Convert.ToInt32(msgId), callback); }
        public void RegisterMsg<T, U, V, X>(Enum msgId, MsgCallback<T, U, V, X> callback) { AddHandler(Convert.ToInt32(msgId), callback); }

        /// <summary>
        /// One id can have several handlers; they run in the order registered. Registering the
        /// same handler again does nothing.
        /// </summary>
        private void AddHandler(int msgId, Delegate callback)
        {
            if (callback == null)
                return;
            List<Delegate> handlers;
            if (!m_msgHandlers.TryGetValue(msgId, out handlers))
            {
                handlers = new List<Delegate>();
                m_msgHandlers.Add(msgId, handlers);
            }
            if (!handlers.Contains(callback))
                handlers.Add(callback);
        }

        /// <summary>
        /// Called by a handler while it runs: false lets the message go on as if unhandled.
        /// </summary>
        protected void SetDoEventReturnFlag(bool consumed)
        {
            m_bDoEventReturn = consumed;
        }
        #endregion

        #region 管道
        /// <summary>
        /// Plugs thePipe in below this one. A pipe is plugged in once; plugging in this pipe itself
        /// or null does nothing.
        /// </summary>
        public virtual void PlugInMsgPipe(IMsgPipe thePipe)
        {
            if (thePipe == null || thePipe == this || m_pipes.Contains(thePipe))
                return;
            m_pipes.Add(thePipe);
            thePipe.m_parentPipe = this;
        }

        public virtual void PullOutMsgPipe(IMsgPipe thePipe)
        {
            if (thePipe == null)
                return;
            m_pipes.Remove(thePipe);
            if (thePipe.m_parentPipe == this)
                thePipe.m_parentPipe = null;
        }

        /// <summary>
        /// Drops every handler, pulls out the plugged-in pipes and leaves the parent pipe.
        /// </summary>
        public virtual void Destroy()
        {
            m_msgHandlers.Clear();
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                PullOutMsgPipe(pipe);
            if (m_parentPipe != null)
                m_parentPipe.PullOutMsgPipe(this);
        }
        #endregion

        #region 处理
        /// <summary>
        /// Returns true when a handler consumed the message, here or further on.
        /// </summary>
        public bool ProcessMsg(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            if (!CheckDepth(msgId, depth)) return false;
            bool consumed = false;
            foreach (Delegate handler in GetHandlers(msgId))
            {
                if (handler is MsgCallback cb)
                    consumed |= Run(() => cb());
            }
            if (consumed) return true;
            if (ReachesOwnParts(direction, except) && DispatchMsg_Down(msgId, MsgDispatchDir.DOWN, null, depth + 1)) return true;
            if (IsSelfOnly(direction)) return false;
            if (IsUp(direction)) return DispatchMsg_Up(msgId, direction);
            return DispatchMsg_Down(msgId, direction, except, depth + 1);
        }

        /// <summary>
        /// The same with a direction only; an exact match, so a call with a direction is not
        /// taken for a message carrying a MsgDispatchDir argument.
        /// </summary>
        public bool ProcessMsg(int msgId, MsgDispatchDir direction)
        {
            return ProcessMsg(msgId, direction, null, 0);
        }

        /// <summary>
        /// Exact forms for a call with arguments and a direction only, so the direction is not
        /// taken for one more message argument.
        /// </summary>
        public bool ProcessMsg<T>(int msgId, T arg, MsgDispatchDir direction)
        {
            return ProcessMsg<T>(msgId, arg, direction, null, 0);
        }

        public bool ProcessMsg<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction)
        {
            return ProcessMsg<T, U>(msgId, arg1, arg2, direction, null, 0);
        }

        public bool ProcessMsg<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction)
        {
            return ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, null, 0);
        }

        /// <summary>
        /// A message named by an enum member (BuffMsg, …) is the message of that member's number.
        /// </summary>
        public bool ProcessMsg(Enum msgId, MsgDispatchDir direction)
        {
            return ProcessMsg(Convert.ToInt32(msgId), direction, null, 0);
        }

        /// <summary>
        /// A message id given as uint is the same id.
        /// </summary>
        public bool ProcessMsg(uint msgId, MsgDispatchDir direction)
        {
            return ProcessMsg((int)msgId, direction, null, 0);
        }

        public bool ProcessMsg<T>(uint msgId, T arg, MsgDispatchDir direction)
        {
            return ProcessMsg<T>((int)msgId, arg, direction, null, 0);
        }

        public bool ProcessMsg<T, U>(uint msgId, T arg1, U arg2, MsgDispatchDir direction)
        {
            return ProcessMsg<T, U>((int)msgId, arg1, arg2, direction, null, 0);
        }

        public bool ProcessMsg<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            if (!CheckDepth(msgId, depth)) return false;
            bool consumed = false;
            foreach (Delegate handler in GetHandlers(msgId))
            {
                if (handler is MsgCallback<T> cb)
                    consumed |= Run(() => cb(arg));
                else
                    consumed |= RunLoose(handler, arg);
            }
            if (consumed) return true;
            if (ReachesOwnParts(direction, except) && DispatchMsg_Down<T>(msgId, arg, MsgDispatchDir.DOWN, null, depth + 1)) return true;
            if (IsSelfOnly(direction)) return false;
            if (IsUp(direction)) return DispatchMsg_Up<T>(msgId, arg, direction);
            return DispatchMsg_Down<T>(msgId, arg, direction, except, depth + 1);
        }

        public bool ProcessMsg<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            if (!CheckDepth(msgId, depth)) return false;
            bool consumed = false;
            foreach (Delegate handler in GetHandlers(msgId))
            {
                if (handler is MsgCallback<T, U> cb)
                    consumed |= Run(() => cb(arg1, arg2));
                else
                    consumed |= RunLoose(handler, arg1, arg2);
            }
            if (consumed) return true;
            if (ReachesOwnParts(direction, except) && DispatchMsg_Down<T, U>(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, depth + 1)) return true;
            if (IsSelfOnly(direction)) return false;
            if (IsUp(direction)) return DispatchMsg_Up<T, U>(msgId, arg1, arg2, direction);
            return DispatchMsg_Down<T, U>(msgId, arg1, arg2, direction, except, depth + 1);
        }

        public bool ProcessMsg<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            if (!CheckDepth(msgId, depth)) return false;
            bool consumed = false;
            foreach (Delegate handler in GetHandlers(msgId))
            {
                if (handler is MsgCallback<T, U, V> cb)
                    consumed |= Run(() => cb(arg1, arg2, arg3));
                else
                    consumed |= RunLoose(handler, arg1, arg2, arg3);
            }
            if (consumed) return true;
            if (ReachesOwnParts(direction, except) && DispatchMsg_Down<T, U, V>(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, depth + 1)) return true;
            if (IsSelfOnly(direction)) return false;
            if (IsUp(direction)) return DispatchMsg_Up<T, U, V>(msgId, arg1, arg2, arg3, direction);
            return DispatchMsg_Down<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth + 1);
        }

        public bool ProcessMsg<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            if (!CheckDepth(msgId, depth)) return false;
            bool consumed = false;
            foreach (Delegate handler in GetHandlers(msgId))
            {
                if (handler is MsgCallback<T, U, V, X> cb)
                    consumed |= Run(() => cb(arg1, arg2, arg3, arg4));
                else
                    consumed |= RunLoose(handler, arg1, arg2, arg3, arg4);
            }
            if (consumed) return true;
            if (ReachesOwnParts(direction, except) && DispatchMsg_Down<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, depth + 1)) return true;
            if (IsSelfOnly(direction)) return false;
            if (IsUp(direction)) return DispatchMsg_Up<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction);
            return DispatchMsg_Down<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth + 1);
        }

        /// <summary>
        /// Sends the message up without running this pipe's own handlers.
        /// </summary>
        public void ThrowMsg_Up(int msgId) { DispatchMsg_Up(msgId, MsgDispatchDir.MDD_Up); }
        public void ThrowMsg_Up<T>(int msgId, T arg) { DispatchMsg_Up<T>(msgId, arg, MsgDispatchDir.MDD_Up); }
        public void ThrowMsg_Up(Enum msgId) { DispatchMsg_Up(Convert.ToInt32(msgId), MsgDispatchDir.MDD_Up); }

        /// <summary>
        /// Sends the message down without running this pipe's own handlers.
        /// </summary>
        public void ThrowMsg_Down<T>(int msgId, T arg) { DispatchMsg_Down<T>(msgId, arg, MsgDispatchDir.DOWN, null, 0); }

        protected virtual bool DispatchMsg_Up(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            return m_parentPipe != null && m_parentPipe.ProcessMsg(msgId, direction, this, 0);
        }

        protected virtual bool DispatchMsg_Up<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            return m_parentPipe != null && m_parentPipe.ProcessMsg<T>(msgId, arg, direction, this, 0);
        }

        protected virtual bool DispatchMsg_Up<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            return m_parentPipe != null && m_parentPipe.ProcessMsg<T, U>(msgId, arg1, arg2, direction, this, 0);
        }

        protected virtual bool DispatchMsg_Up<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            return m_parentPipe != null && m_parentPipe.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, this, 0);
        }

        protected virtual bool DispatchMsg_Up<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward)
        {
            return m_parentPipe != null && m_parentPipe.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, this, 0);
        }

        /// <summary>
        /// Offers the message to the plugged-in pipes, except the given one, until one consumes it.
        /// </summary>
        protected virtual bool DispatchMsg_Down(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                if (pipe != except && pipe.ProcessMsg(msgId, direction, except, depth)) return true;
            return false;
        }

        protected virtual bool DispatchMsg_Down<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                if (pipe != except && pipe.ProcessMsg<T>(msgId, arg, direction, except, depth)) return true;
            return false;
        }

        protected virtual bool DispatchMsg_Down<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                if (pipe != except && pipe.ProcessMsg<T, U>(msgId, arg1, arg2, direction, except, depth)) return true;
            return false;
        }

        protected virtual bool DispatchMsg_Down<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                if (pipe != except && pipe.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth)) return true;
            return false;
        }

        protected virtual bool DispatchMsg_Down<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            foreach (IMsgPipe pipe in m_pipes.ToArray())
                if (pipe != except && pipe.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth)) return true;
            return false;
        }
        #endregion

        #region 内部
        private static readonly Delegate[] s_noHandlers = new Delegate[0];

        /// <summary>
        /// A copy, so a handler may register or plug in while the message runs.
        /// </summary>
        private Delegate[] GetHandlers(int msgId)
        {
            List<Delegate> handlers;
            if (m_msgHandlers.TryGetValue(msgId, out handlers) && handlers.Count > 0)
                return handlers.ToArray();
            return s_noHandlers;
        }

        /// <summary>
        /// Runs one handler and returns whether it consumed the message. The flag is saved around
        /// the call, so a message sent from inside a handler does not change the outer result.
        /// </summary>
        private bool Run(Action call)
        {
            bool saved = m_bDoEventReturn;
            m_bDoEventReturn = true;
            call();
            bool consumed = m_bDoEventReturn;
            m_bDoEventReturn = saved;
            return consumed;
        }

        /// <summary>
        /// A handler registered with other argument types (for example MsgCallback&lt;object&gt;
        /// for a message sent with a string) runs when each argument fits its parameter;
        /// otherwise it is skipped.
        /// </summary>
        private bool RunLoose(Delegate handler, params object[] args)
        {
            System.Reflection.ParameterInfo[] ps = handler.Method.GetParameters();
            if (ps.Length != args.Length)
                return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                if (args[i] == null ? (p.IsValueType && Nullable.GetUnderlyingType(p) == null) : !p.IsInstanceOfType(args[i]))
                    return false;
            }
            return Run(() => handler.DynamicInvoke(args));
        }

        private static bool CheckDepth(int msgId, int depth)
        {
            if (depth <= MAX_DISPATCH_DEPTH)
                return true;
            LSLog.LogError("IMsgPipe: message " + msgId + " dropped, dispatch deeper than " + MAX_DISPATCH_DEPTH);
            return false;
        }

        private static bool IsUp(MsgDispatchDir direction)
        {
            return direction >= MsgDispatchDir.MDD_Up && direction < MsgDispatchDir.DispatchSelf;
        }

        private static bool IsSelfOnly(MsgDispatchDir direction)
        {
            return direction >= MsgDispatchDir.DispatchSelf;
        }

        /// <summary>
        /// A message a pipe is sent on a self or up direction (an entity told something about
        /// itself, a vehicle telling its driver) reaches the pipe's own parts first, as a message
        /// going down: an entity's components and states. One passed up from a plugged-in pipe
        /// (except) does not come back down.
        /// </summary>
        private static bool ReachesOwnParts(MsgDispatchDir direction, IMsgPipe except)
        {
            return IsSelfOnly(direction) || (IsUp(direction) && except == null);
        }
        #endregion
    }
}
