/*
 * Base for message pipes with one active child. Each DispatchMsg_Down overload first tries the
 * base dispatch; only if the message is not handled does it pass it to _curSubState, skipping that
 * child when it is the excluded pipe. There is no upward routing and no substate management here.
 * Nothing in this class assigns _curSubState, so while a derived class leaves it null, messages
 * stop at the base dispatch. The overloads differ only in how many typed arguments they carry,
 * from none to four.
 */
using GameData;


namespace BattleLogic
{
    public class LSStateIMsgPipe : LSBase
    {
        /// <summary>
        /// The single child that receives messages sent down. It is protected, so derived classes
        /// choose and change it.
        /// </summary>
        protected LSStateIMsgPipe _curSubState;

        protected override bool DispatchMsg_Down(int msgId, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            // Base first: a message handled at this level never reaches the child.
            bDispatched = base.DispatchMsg_Down(msgId, direction, except, depth);

            // The except check keeps a message from going back to the child it came from. depth is
            // passed on unchanged, not incremented.
            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg(msgId, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T>(int msgId, T arg, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T>(msgId, arg, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                // The result reports whether this level or the child handled the message, so
                // callers can stop or keep dispatching.
                bDispatched = _curSubState.ProcessMsg<T>(msgId, arg, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U>(int msgId, T arg1, U arg2, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U>(msgId, arg1, arg2, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                // Same order as above with two typed arguments passed through unchanged.
                bDispatched = _curSubState.ProcessMsg<T, U>(msgId, arg1, arg2, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U, V>(int msgId, T arg1, U arg2, V arg3, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                bDispatched = _curSubState.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3, direction, except, depth);
            }

            return bDispatched;
        }

        protected override bool DispatchMsg_Down<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4, MsgDispatchDir direction = MsgDispatchDir.Forward, IMsgPipe except = null, int depth = 0)
        {
            bool bDispatched = false;

            bDispatched = base.DispatchMsg_Down<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);

            if (!bDispatched && _curSubState != null && _curSubState != except)
            {
                // The four-argument form follows the same base-then-child order.
                bDispatched = _curSubState.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4, direction, except, depth);
            }

            return bDispatched;
        }
    }
}
