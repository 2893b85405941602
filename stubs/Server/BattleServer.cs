// Stand-in for the game's battle server as a battle on this machine meets it: it holds the match it
// dealt (the server's battle seed) and the player whose client is connected, takes the client's
// end-of-battle report (C2GBattleService.CopyBattleInfo) and pushes the score notice it implies
// (G2CGetScoreNtf: reserved 1 when that player's side won). The library compiles it, since it reads
// the protocol messages of src/protocol.
using System.Collections.Generic;
using net;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// The battle server of one match. Connect plugs it into RpcNet as the battle server; a report
    /// then comes back as a pushed G2CGetScoreNtf for the connected player. The winning side is read
    /// from the report: in the modes whose report carries the PvP outcome (pvp_info), the camp of a
    /// player reported as winner; in a moba, the camp that broke more towers (then more kills over
    /// deaths); otherwise the side whose heroes are not all down and that has the larger share of its
    /// heroes' HP left (equal shares: the lower sum of player ids).
    /// </summary>
    public class BattleServer
    {
        private readonly BattleSeedData m_match;
        private readonly long m_playerGuid;


        public BattleServer(BattleSeedData match, long playerGuid)
        {
            m_match = match;
            m_playerGuid = playerGuid;
        }

        public void Connect()
        {
            RpcNet.Instance.Connect(ServerType.BATTLE, OnCall);
        }

        private void OnCall(string method, IExtensible request)
        {
            C2GBattleInfoRequest report = request as C2GBattleInfoRequest;
            if (method != "CopyBattleInfo" || report == null)
                return;
            G2CGetScoreNtf notice = new G2CGetScoreNtf();
            notice.reserved = CampOf(m_playerGuid) == WinningCamp(report) ? 1 : 0;
            RpcNet.Instance.Push(notice);
        }

        /// <summary>The camp that won by the report; -1 when the report names none.</summary>
        public int WinningCamp(C2GBattleInfoRequest report)
        {
            PVPInfoLog pvp = report.battle_log != null && report.battle_log.logInfo != null ? report.battle_log.logInfo.pvp_info : null;
            if (pvp != null)
            {
                foreach (PVPPlayerInfoLog player in pvp.pvp_player_info)
                {
                    if (player.is_win == 1)
                        return CampOf(player.player_id);
                }
            }
            if (report.battle_log != null && report.battle_log.moba3v3_log.Count > 0)
                return MobaWinningCamp(report.battle_log.moba3v3_log);
            // Each camp's heroes: HP left, HP in all, whether any stands, the sum of its player ids.
            Dictionary<int, long[]> camps = new Dictionary<int, long[]>();
            foreach (BattleReportInfo player in report.report_info_list)
            {
                int camp = CampOf(player.player_id);
                long[] side;
                if (!camps.TryGetValue(camp, out side))
                    camps[camp] = side = new long[4];
                side[3] += player.player_id;
                foreach (BattleBuddyItem buddy in player.select_buddy_list)
                {
                    side[0] += buddy.cur_hp;
                    side[1] += buddy.max_hp;
                    if (buddy.cur_hp > 0)
                        side[2] = 1;
                }
            }
            int best = -1;
            long[] bestSide = null;
            foreach (KeyValuePair<int, long[]> camp in camps)
            {
                if (bestSide == null || Beats(camp.Value, bestSide))
                {
                    best = camp.Key;
                    bestSide = camp.Value;
                }
            }
            return best;
        }

        /// <summary>
        /// A moba match by its players' logs: the camp that broke more towers, then the one with more
        /// kills over deaths; on a full tie the lower camp.
        /// </summary>
        private int MobaWinningCamp(List<Moba3v3Log> logs)
        {
            Dictionary<int, long[]> camps = new Dictionary<int, long[]>();
            foreach (Moba3v3Log log in logs)
            {
                int camp = CampOf(log.player_id);
                long[] side;
                if (!camps.TryGetValue(camp, out side))
                    camps[camp] = side = new long[2];
                side[0] += log.break_towers;
                side[1] += log.kill_count - log.dead_count;
            }
            int best = -1;
            foreach (KeyValuePair<int, long[]> camp in camps)
            {
                if (best < 0)
                {
                    best = camp.Key;
                    continue;
                }
                long[] b = camps[best];
                long[] a = camp.Value;
                if (a[0] > b[0] || (a[0] == b[0] && (a[1] > b[1] || (a[1] == b[1] && camp.Key < best))))
                    best = camp.Key;
            }
            return best;
        }

        /// <summary>Whether side a beats side b: standing over all down, then the HP share (per 10000), then the lower id sum.</summary>
        private static bool Beats(long[] a, long[] b)
        {
            if (a[2] != b[2])
                return a[2] > b[2];
            long shareA = a[1] > 0 ? a[0] * 10000 / a[1] : 0;
            long shareB = b[1] > 0 ? b[0] * 10000 / b[1] : 0;
            if (shareA != shareB)
                return shareA > shareB;
            return a[3] < b[3];
        }

        private int CampOf(long playerGuid)
        {
            foreach (PlayerSeedData player in m_match.players)
            {
                if (player.player_guid == playerGuid)
                    return player.camp;
            }
            return -1;
        }
    }
}
