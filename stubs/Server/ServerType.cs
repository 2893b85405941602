// Stand-in for the game client's network library (namespace net): the kinds of server a call goes to.
namespace net
{
    /// <summary>
    /// The servers a client talks to; several names denote the same server.
    /// </summary>
    public enum ServerType
    {
        /// <summary>The battle server.</summary>
        服战斗服务器 = 0,
        BATTLE = 0,
        BattleServer = 0,
        Fight = 0,
        /// <summary>The gateway / game server.</summary>
        GW = 1,
        server_game = 1,
        /// <summary>The dynamic (log) server.</summary>
        Dynamic = 2,
        /// <summary>The social server.</summary>
        SOCIAL = 3,
    }
}
