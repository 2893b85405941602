// Stand-in for the generated client stub of the battle server's service (C2GBattleService): each
// call is recorded by RpcNet and handed to the battle server stand-in if one is connected.
using System;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// Calls to the battle server. The last argument, where given, is the typed answer callback,
    /// which the stand-in never calls: a connected battle server answers with pushes (RpcNet.Push).
    /// </summary>
    public class C2GBattleService
    {
        public void MyBuddyKill(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "MyBuddyKill", call, request);
        }

        public void PassStage(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "PassStage", call, request);
        }

        public void FrameCheckReport(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "FrameCheckReport", call, request);
        }

        public void CopyUseDropItem(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "CopyUseDropItem", call, request);
        }

        public void CopyBattleInfo(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "CopyBattleInfo", call, request);
        }

        public void CopyEntityDead(RpcCall call, IExtensible request, Delegate onAnswer = null)
        {
            RpcNet.Instance.Record("C2GBattleService", "CopyEntityDead", call, request);
        }
    }
}
