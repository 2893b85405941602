/*
 * Base for game-side objects that routes event subscription, removal and broadcast to the owning
 * LSGame's GameMessenger. Every wrapper checks game first. With no game, the call only logs an
 * error and does nothing, so game must be set before any listener or broadcast call, through the
 * LSGame constructor or the public field. objectId is made lazily as a GUID string on first read
 * and is kept after that.
 */
using BattleLogic;
using System;
using GameData;
using System.Xml.Serialization;

public class LSBase : IMsgPipe
{
    /// <summary>
    /// Owning game, which every messaging wrapper here goes through; the parameterless constructor
    /// leaves it null.
    /// </summary>
    public LSGame game;

    /// <summary>
    /// Marked IgnoreSnapshot, as _objectId is, while game carries no such mark.
    /// </summary>
    [IgnoreSnapshot]
    public LSEntityWorld EntityWorld;

    [IgnoreSnapshot]
    private string _objectId;

    /// <summary>
    /// The first read stores a new GUID string, and every later read returns that same string, so
    /// an object's id is fixed once it is first asked for.
    /// </summary>
    public string objectId { get { if (_objectId == null) _objectId = Guid.NewGuid().ToString(); return _objectId; } }

    public LSBase()
    {
    }

    public LSBase(LSGame game)
    {
        this.game = game;
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// Returns false for any argument, null included, and the instance form below only forwards to
    /// it.
    /// </summary>
    public static bool HasOverwrite(LSBase obj)
    {
        return false;
    }

    public bool HasOverwrite()
    {
        return HasOverwrite(this);
    }

    /// <summary>
    /// Forwards to game.GameMessenger only when game is set. With game null, it logs an error and
    /// returns without throwing, so the handler is quietly left unregistered.
    /// </summary>
    public void AddListener(Enum eventType, Callback handler)
    {
        if (this.game != null)
            this.game.GameMessenger.AddListener(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void AddListener<T>(Enum eventType, Callback<T> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.AddListener<T>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void AddListener<T, U>(Enum eventType, Callback<T, U> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.AddListener<T, U>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void AddListener<T, U, V>(Enum eventType, Callback<T, U, V> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.AddListener<T, U, V>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void AddListener<T, U, X, Y>(Enum eventType, Callback<T, U, X, Y> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.AddListener<T, U, X, Y>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    /// <summary>
    /// Removal needs game just as adding does. With game null, nothing is removed and the same
    /// error text as the add path is logged.
    /// </summary>
    public void RemoveListener(Enum eventType, Callback handler)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListener(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void RemoveListener<T>(Enum eventType, Callback<T> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListener<T>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void RemoveListener<T, U>(Enum eventType, Callback<T, U> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListener<T, U>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void RemoveListener<T, U, V>(Enum eventType, Callback<T, U, V> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListener<T, U, V>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void RemoveListener<T, U, X, Y>(Enum eventType, Callback<T, U, X, Y> handler)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListener<T, U, X, Y>(eventType, handler);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    /// <summary>
    /// A handler named without its argument types (a method group) is removed whatever its
    /// argument types, as RemoveListenerAll does.
    /// </summary>
    public void RemoveListener(Enum eventType, Delegate handler)
    {
        RemoveListenerAll(eventType, handler);
    }

    /// <summary>
    /// Hands the untyped Delegate to GameMessenger.RemoveListenerAll, and the typed RemoveListener
    /// overloads are not used for it.
    /// </summary>
    public void RemoveListenerAll(Enum eventType, Delegate handlerRemove)
    {
        if (this.game != null)
            this.game.GameMessenger.RemoveListenerAll(eventType, handlerRemove);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    /// <summary>
    /// With game null, no listener is notified and the event is dropped after the log entry.
    /// </summary>
    public void Broadcast(Enum eventType)
    {
        if (this.game != null)
            this.game.GameMessenger.Broadcast(eventType);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void Broadcast<T>(Enum eventType, T arg1)
    {
        if (this.game != null)
            this.game.GameMessenger.Broadcast<T>(eventType, arg1);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void Broadcast<T, U>(Enum eventType, T arg1, U arg2)
    {
        if (this.game != null)
            this.game.GameMessenger.Broadcast<T, U>(eventType, arg1, arg2);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void Broadcast<T, U, V>(Enum eventType, T arg1, U arg2, V arg3)
    {
        if (this.game != null)
            this.game.GameMessenger.Broadcast<T, U, V>(eventType, arg1, arg2, arg3);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    public void Broadcast<T, U, X, Y>(Enum eventType, T arg1, U arg2, X arg3, Y arg4)
    {
        if (this.game != null)
            this.game.GameMessenger.Broadcast<T, U, X, Y>(eventType, arg1, arg2, arg3, arg4);
        else LSLog.LogError("AddListener error LSGame is null");
    }

    /// <summary>
    /// A number given as the event is the DgMsgID of that number.
    /// </summary>
    public void Broadcast<T>(int eventType, T arg1)
    {
        Broadcast<T>((DgMsgID)eventType, arg1);
    }

    /// <summary>
    /// Same int-to-DgMsgID cast with two arguments; for example, 5 is sent as (DgMsgID)5 even when
    /// no enum member has that value, because C# enum casts do not check membership.
    /// </summary>
    public void Broadcast<T, U>(int eventType, T arg1, U arg2)
    {
        Broadcast<T, U>((DgMsgID)eventType, arg1, arg2);
    }
}
