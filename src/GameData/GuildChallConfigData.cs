using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Guild challenge bosses (Table/GuildChallConfigData.xml): the stages of each boss by stage
    /// (scene) id, then the boss's placed id, in level order.
    /// </summary>
    public class GuildChallConfigData
    {
        public Dictionary<int, Dictionary<long, List<GuildChallConfigCell>>> dictCells = new Dictionary<int, Dictionary<long, List<GuildChallConfigCell>>>();

        public bool CheckIsGuildChallBoss(int sceneID, long pid)
        {
            return GetCells(sceneID, pid) != null;
        }

        public GuildChallConfigCell GetCell(int sceneID, long pid, int level)
        {
            List<GuildChallConfigCell> cells = GetCells(sceneID, pid);
            if (cells != null)
            {
                for (int i = 0; i < cells.Count; i++)
                {
                    if (cells[i].level == level)
                    {
                        return cells[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The stage the hurt has reached: the last one whose targetHp is at most curHurt, or the
        /// first stage before any is reached. bHurtOverLast is set when the hurt reaches the last
        /// stage's (positive) target, which ends the boss.
        /// </summary>
        public GuildChallConfigCell CheckHasGuildChallConfig(int sceneID, long pid, long curHurt, ref bool bHurtOverLast)
        {
            List<GuildChallConfigCell> cells = GetCells(sceneID, pid);
            if (cells == null || cells.Count == 0)
            {
                return null;
            }
            GuildChallConfigCell result = cells[0];
            for (int i = 0; i < cells.Count; i++)
            {
                if (curHurt >= cells[i].targetHp)
                {
                    result = cells[i];
                }
            }
            long lastTarget = cells[cells.Count - 1].targetHp;
            bHurtOverLast = lastTarget > 0 && curHurt >= lastTarget;
            return result;
        }

        private List<GuildChallConfigCell> GetCells(int sceneID, long pid)
        {
            Dictionary<long, List<GuildChallConfigCell>> byPid;
            List<GuildChallConfigCell> cells;
            if (dictCells.TryGetValue(sceneID, out byPid) && byPid.TryGetValue(pid, out cells))
            {
                return cells;
            }
            return null;
        }
    }
}
