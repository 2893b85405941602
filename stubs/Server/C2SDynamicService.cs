// Stand-in for the generated client stub of the dynamic (log) server's service (C2SDynamicService):
// each call is recorded by RpcNet and never answered.
using System;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Calls to the dynamic server; the stand-in never answers.
    /// </summary>
    public class C2SDynamicService
    {
        public void SubmitClientLog(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2SDynamicService", "SubmitClientLog", call, request);
        }

        public void FrameLog(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2SDynamicService", "FrameLog", call, request);
        }
    }
}
