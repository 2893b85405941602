using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Finds walking paths over the ground grid for the world's entities and keeps each entity's
    /// current path (its move list) by buddy id. The search is best-first over the eight
    /// neighbouring cells, weighted by distance walked plus distance left, and ends at the target
    /// cell or after PathDefine.Max_Depth steps. Without pick data the path is the straight line.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityPathManager : LSBase_Entity
    {
        private static readonly int[] NEIGHBOUR_X = { 1, -1, 0, 0, 1, 1, -1, -1 };
        private static readonly int[] NEIGHBOUR_Y = { 0, 0, 1, -1, 1, -1, 1, -1 };

        private Dictionary<long, List<LSVector>> m_dicMoveList = new Dictionary<long, List<LSVector>>();

        public LSEntityPathManager()
            : base()
        {
        }

        public LSEntityPathManager(LSEntityWorld entityWorld)
            : base(entityWorld)
        {
        }

        /// <summary>
        /// Forgets every path (a new scene has new ground).
        /// </summary>
        public void Initialized()
        {
            m_dicMoveList.Clear();
        }

        public void ClearEntityMoveList(long buddyID)
        {
            m_dicMoveList.Remove(buddyID);
        }

        /// <summary>
        /// The entity's current path (see FindPath), or null when it has none.
        /// </summary>
        public List<LSVector> GetEntityMoveList(long buddyID)
        {
            List<LSVector> path;
            return m_dicMoveList.TryGetValue(buddyID, out path) ? path : null;
        }

        /// <summary>
        /// Searches a path from the entity to dest and, when there is one, stores it as the
        /// entity's move list (cell centres, ending at dest itself).
        /// </summary>
        public bool FindPath(LSEntity entity, LSVector dest)
        {
            LSGroundPickManager ground = game.GroundPickManager;
            LSVector start = entity.Transform.Pos;
            List<LSVector> path = new List<LSVector>();
            if (ground == null || ground.GetPointInfo(0, 0) == null)
            {
                path.Add(dest);
                m_dicMoveList[entity.BuddyID] = path;
                return true;
            }
            if (entity.Transform.EnableGroundBlock && ground.PointBeBlocked(ref dest))
                return false;

            int sx, sy, dx, dy;
            ground.PointToIndex(start, out sx, out sy);
            ground.PointToIndex(dest, out dx, out dy);
            LSGroundPickInfo.NodeNowVersion++;
            int version = LSGroundPickInfo.NodeNowVersion;

            List<sPathNode> open = new List<sPathNode>();
            sPathNode first = Visit(ground, sx, sy, 0, dx, dy, null, version);
            open.Add(first);
            sPathNode found = null;
            while (open.Count > 0)
            {
                sPathNode node = PopBest(open);
                if (node.nIndexX == dx && node.nIndexY == dy)
                {
                    found = node;
                    break;
                }
                if (node.uiDepth >= PathDefine.Max_Depth)
                    continue;
                for (int i = 0; i < NEIGHBOUR_X.Length; i++)
                {
                    int nx = node.nIndexX + NEIGHBOUR_X[i];
                    int ny = node.nIndexY + NEIGHBOUR_Y[i];
                    LSGroundPickInfo cell = ground.GetPointInfo(nx, ny);
                    if (cell == null || cell.NodeVersion == version)
                        continue;
                    LSVector pos = cell.vecPos;
                    if (entity.Transform.EnableGroundBlock && ground.PointBeBlocked(ref pos))
                        continue;
                    uint cost = (uint)(i < 4 ? 10 : 14);
                    open.Add(Visit(ground, nx, ny, node.uiDepth + cost, dx, dy, node, version));
                }
            }
            if (found == null)
                return false;

            for (sPathNode n = found.nodeParent; n != null && n.nodeParent != null; n = n.nodeParent)
            {
                path.Insert(0, n.vecPos);
            }
            path.Add(dest);
            m_dicMoveList[entity.BuddyID] = path;
            return true;
        }

        private static sPathNode Visit(LSGroundPickManager ground, int ix, int iy, uint depth, int dx, int dy, sPathNode parent, int version)
        {
            LSGroundPickInfo cell = ground.GetPointInfo(ix, iy);
            sPathNode node = new sPathNode();
            node.nIndexX = ix;
            node.nIndexY = iy;
            node.vecPos = cell.vecPos;
            node.uiDepth = depth;
            int ax = ix > dx ? ix - dx : dx - ix;
            int ay = iy > dy ? iy - dy : dy - iy;
            node.uiWeight = depth + (uint)(10 * (ax + ay));
            node.nodeParent = parent;
            cell.NodeInfo = node;
            cell.NodeVersion = version;
            return node;
        }

        /// <summary>
        /// Takes out the open node of least weight (the earliest added on a tie).
        /// </summary>
        private static sPathNode PopBest(List<sPathNode> open)
        {
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (open[i].uiWeight < open[best].uiWeight)
                    best = i;
            }
            sPathNode node = open[best];
            open.RemoveAt(best);
            return node;
        }

        public override void Destroy()
        {
            m_dicMoveList.Clear();
            base.Destroy();
        }

        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            LSEntityPathManager o = other as LSEntityPathManager;
            if (o == null)
                return;
            if (m_dicMoveList.Count != o.m_dicMoveList.Count)
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_dicMoveList.Count", path), m_dicMoveList.Count.ToString(), o.m_dicMoveList.Count.ToString());
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityPathManager)
            {
                LSEntityPathManager o = other as LSEntityPathManager;
                m_dicMoveList.Clear();
                foreach (var kv in o.m_dicMoveList)
                {
                    m_dicMoveList.Add(kv.Key, new List<LSVector>(kv.Value));
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
