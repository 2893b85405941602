// Stand-in for the game client's RPC layer: one recorded call, so a run can show what the battle sent.
using ProtoBuf;

/// <summary>
/// A call the battle made: service, method, server and the request message.
/// </summary>
public class RpcRecord
{
    public string service;
    public string method;
    public net.ServerType server;
    public IExtensible request;

    public override string ToString()
    {
        return service + "." + method + " -> " + server + ": " + (request == null ? "null" : request.GetType().Name);
    }
}
