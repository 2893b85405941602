/// <summary>
/// Where IMsgPipe.ProcessMsg sends a message that this pipe's own handlers did not consume.
/// The battle code names the same three directions in several ways; IMsgPipe groups them:
/// self (40..: the pipe and its own parts), up to the pipe this one is plugged into (20..: after
/// the pipe's own parts), and down to the plugged-in pipes and the current sub-state (everything
/// else, Forward being the default).
/// </summary>
public enum MsgDispatchDir
{
    Forward = 0,
    DOWN = 1,
    Down = 2,
    MsgDown = 3,
    SpreadDown = 4,
    DownDown = 5,
    MsgDispatchDir_TopToBottom = 6,
    Children = 7,
    ToSubordinate = 8,
    SelfToSub = 9,
    SELF_TO_LOWER = 10,
    CollideChild = 11,
    BROADCAST = 12,
    Brocast = 13,
    ToVisual = 14,
    Server = 15,
    MDD_OWN_CLIENT = 16,

    MDD_Up = 20,
    TO_PARENT = 21,
    MDD_INNER_CALL_DOWN_UP = 22,
    InsToGlobal = 23,

    DispatchSelf = 40,
    DispatchToSelf = 41,
    MSG_DISPATCH_TO_SELF = 42,
    DIR_SELF_MASTER = 43,
    ToSelfLogic = 44,
    ToSelfBuff = 45,
    eLOCAL = 46,
}
