namespace BattleLogic
{
    /// <summary>
    /// Handler registered on an IMsgPipe for one message id, with none to four arguments.
    /// </summary>
    public delegate void MsgCallback();

    public delegate void MsgCallback<T>(T arg1);

    public delegate void MsgCallback<T, U>(T arg1, U arg2);

    public delegate void MsgCallback<T, U, V>(T arg1, U arg2, V arg3);

    public delegate void MsgCallback<T, U, V, X>(T arg1, U arg2, V arg3, X arg4);
}
