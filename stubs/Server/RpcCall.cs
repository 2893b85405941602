// Stand-in for the game client's RPC layer: the callback handle a call is sent with.
using net;
using net.Controller;

/// <summary>
/// What RpcNet.SetCallBack hands to a service call: the answer callback and the server.
/// </summary>
public class RpcCall
{
    public MessageCBDelegate callback;
    public ServerType server;
}
