// Stand-in for the game client's RPC network singleton (RpcNet) and its service stubs. It stands for a
// client connected to the game's servers: every server says it is connected and calls are recorded in Sent
// (in order); no network is used. A server stand-in the start connects (the battle server,
// stubs/Server/BattleServer.cs) takes the calls sent to it and pushes its notices back to the handlers the
// client registered; the other calls are never answered.
using System;
using System.Collections.Generic;
using net;
using net.Controller;
using protocol;

/// <summary>
/// The client's connection to the game's servers, standing for a connected one: IsConnect says every
/// server is connected and the battle connection is up; the service stubs take every request and record
/// it in Sent. A server stand-in the start connects (Connect) gets the calls sent to its kind of server
/// and answers with pushes (Push), which go to the client's push handlers (OnPush); other calls are not
/// answered.
/// </summary>
public class RpcNet
{
    private static readonly RpcNet s_instance = new RpcNet();

    public static RpcNet Instance
    {
        get { return s_instance; }
    }

    /// <summary>Battle server service.</summary>
    public static C2GBattleService stubBS = new C2GBattleService();
    /// <summary>Dynamic (log) server service.</summary>
    public static C2SDynamicService stubDynamicS = new C2SDynamicService();

    /// <summary>Every call sent, in order.</summary>
    public readonly List<RpcRecord> Sent = new List<RpcRecord>();

    /// <summary>Whether the battle connection is up; it is, as the client has joined the battle.</summary>
    public bool bConnectBattle = true;

    /// <summary>The connected server stand-ins by kind of server, each with what takes its calls (method, request).</summary>
    private readonly Dictionary<ServerType, Action<string, ProtoBuf.IExtensible>> m_servers = new Dictionary<ServerType, Action<string, ProtoBuf.IExtensible>>();

    /// <summary>The client's handlers of the notices servers push.</summary>
    public event Action<ProtoBuf.IExtensible> OnPush;

    /// <summary>Set by the battle when pings stop coming back.</summary>
    public bool PingTimeOut { get; set; }

    /// <summary>Whether the client is connected to the server; it is, to each of them.</summary>
    public bool IsConnect(ServerType server = ServerType.GW)
    {
        return true;
    }

    /// <summary>
    /// Connects a server stand-in of that kind: the calls sent to that server go to onCall.
    /// </summary>
    public void Connect(ServerType server, Action<string, ProtoBuf.IExtensible> onCall)
    {
        m_servers[server] = onCall;
    }

    /// <summary>Drops the server stand-ins and the push handlers (a battle's end).</summary>
    public void Disconnect()
    {
        m_servers.Clear();
        OnPush = null;
    }

    /// <summary>A notice a connected server pushes to the client.</summary>
    public void Push(ProtoBuf.IExtensible notice)
    {
        if (OnPush != null)
            OnPush(notice);
    }

    /// <summary>Last ping to the server in milliseconds; 0 with no server.</summary>
    public long GetPing(ServerType server, bool latest = false)
    {
        return 0;
    }

    public RpcCall SetCallBack(MessageCBDelegate callback = null, ServerType server = ServerType.GW)
    {
        return new RpcCall { callback = callback, server = server };
    }

    /// <summary>Runs the send at once; name says what it is for.</summary>
    public void SafeSend(Action send, string name)
    {
        if (send != null)
        {
            send();
        }
    }

    internal void Record(string service, string method, RpcCall call, ProtoBuf.IExtensible request)
    {
        ServerType server = call == null ? ServerType.GW : call.server;
        Sent.Add(new RpcRecord { service = service, method = method, server = server, request = request });
        Action<string, ProtoBuf.IExtensible> onCall;
        if (m_servers.TryGetValue(server, out onCall))
            onCall(method, request);
    }
}
