// Stand-in for the game client's RPC network singleton (RpcNet) and its service stubs. It stands for a
// client connected to the game's servers: every server says it is connected, calls are recorded in Sent
// (in order) and never answered; no network is used.
using System;
using System.Collections.Generic;
using net;
using net.Controller;
using protocol;

/// <summary>
/// The client's connection to the game's servers, standing for a connected one: IsConnect says every
/// server is connected and the battle connection is up, the service stubs take every request, record it
/// in Sent and answer nothing.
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

    /// <summary>Set by the battle when pings stop coming back.</summary>
    public bool PingTimeOut { get; set; }

    /// <summary>Whether the client is connected to the server; it is, to each of them.</summary>
    public bool IsConnect(ServerType server = ServerType.GW)
    {
        return true;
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
        Sent.Add(new RpcRecord { service = service, method = method, server = call == null ? ServerType.GW : call.server, request = request });
    }
}
