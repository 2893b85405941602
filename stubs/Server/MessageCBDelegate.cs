// Stand-in for the game client's network library (namespace net.Controller): the answer callback of a server call.
using ProtoBuf;

namespace net.Controller
{
    /// <summary>
    /// Called with the request, the response and the error of a server call (unused ones null).
    /// The stand-in never calls it: no server answers.
    /// </summary>
    public delegate void MessageCBDelegate(IExtensible request, IExtensible response, IExtensible error);
}
