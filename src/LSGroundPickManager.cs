using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The scene's walkable ground: a grid of cells (LSGroundPickInfo) built from the scene's pick
    /// data, with each cell's height, whether it is blocked (by the data or by a blocker entity)
    /// and the ground entities lying on it (pits, jump points, breakable and dropped items, dead
    /// heroes). A walk bound limits x further (SetBoundMode, SetBoundVCute). Without pick data every
    /// point is walkable ground at height 0. Only integer maths, so every client agrees.
    /// </summary>
    public class LSGroundPickManager : LSBase
    {
        /// <summary>
        /// Cell size used while no pick data is loaded.
        /// </summary>
        private const int DEFAULT_PICK = 1000;

        private LSGroundPickInfo[,] m_arrPoint = null;
        private int m_nWidth = 0;
        private int m_nHeight = 0;
        private int m_nPickX = DEFAULT_PICK;
        private int m_nPickY = DEFAULT_PICK;
        private long m_nOriginX = 0;
        private long m_nOriginZ = 0;
        /// <summary>
        /// Blocker entities per cell, keyed by cell index.
        /// </summary>
        private Dictionary<int, int> m_dicBlocker = new Dictionary<int, int>();
        /// <summary>
        /// The cells each ground entity lies on.
        /// </summary>
        private Dictionary<LSEntity, List<LSGroundPickInfo>> m_dicGroundEntity = new Dictionary<LSEntity, List<LSGroundPickInfo>>();

        private bool m_bBoundEnable = false;
        /// <summary>
        /// The walk bound's smaller and larger x.
        /// </summary>
        private long m_nBoundLeft = long.MinValue;
        private long m_nBoundRight = long.MaxValue;

        public LSGroundPickManager(LSGame game)
            : base(game)
        {
        }

        /// <summary>
        /// Cell width along x.
        /// </summary>
        public int PickX
        {
            get { return m_nPickX; }
        }

        /// <summary>
        /// Cell depth along z.
        /// </summary>
        public int PickY
        {
            get { return m_nPickY; }
        }

        private bool HasGrid
        {
            get { return m_arrPoint != null; }
        }

        #region load

        /// <summary>
        /// Builds the grid from the scene's pick asset.
        /// </summary>
        public void ParsePickData(string strAssetID)
        {
            ClearGrid();
            LSGroundPickLoader loader = LSGroundPickLoader.Instance;
            LSPickDataHolder data = loader != null ? loader.GetPickData(strAssetID) : null;
            if (data == null || data.nWidth <= 0 || data.nHeight <= 0)
                return;
            m_nWidth = data.nWidth;
            m_nHeight = data.nHeight;
            m_nPickX = data.nPickX > 0 ? data.nPickX : DEFAULT_PICK;
            m_nPickY = data.nPickY > 0 ? data.nPickY : DEFAULT_PICK;
            m_nOriginX = data.nOriginX;
            m_nOriginZ = data.nOriginZ;
            m_arrPoint = new LSGroundPickInfo[m_nWidth, m_nHeight];
            for (int iy = 0; iy < m_nHeight; iy++)
            {
                for (int ix = 0; ix < m_nWidth; ix++)
                {
                    int index = iy * m_nWidth + ix;
                    LSGroundPickInfo info = new LSGroundPickInfo();
                    long height = (data.arrHeight != null && index < data.arrHeight.Length) ? data.arrHeight[index] : 0;
                    info.vecPos = new LSVector(m_nOriginX + (long)ix * m_nPickX + m_nPickX / 2, height,
                        m_nOriginZ + (long)iy * m_nPickY + m_nPickY / 2);
                    info.blocked = data.arrBlocked != null && index < data.arrBlocked.Length && data.arrBlocked[index];
                    m_arrPoint[ix, iy] = info;
                }
            }
            loader.SetPickRenderSetting();
        }

        public void UnloadPickData(string strAssetID)
        {
            ClearGrid();
            if (LSGroundPickLoader.Instance != null)
                LSGroundPickLoader.Instance.UnloadPickData(strAssetID);
        }

        private void ClearGrid()
        {
            m_arrPoint = null;
            m_nWidth = 0;
            m_nHeight = 0;
            m_nPickX = DEFAULT_PICK;
            m_nPickY = DEFAULT_PICK;
            m_nOriginX = 0;
            m_nOriginZ = 0;
            m_dicBlocker.Clear();
            m_dicGroundEntity.Clear();
        }

        public override void Destroy()
        {
            ClearGrid();
            base.Destroy();
        }

        #endregion

        #region bounds

        /// <summary>
        /// Sets the walk bound in x and whether it applies. x grows toward the screen's left, so a
        /// part's left bound is its larger x (PartInfo.nWalkBoundLeft); the bound is kept as its
        /// smaller and larger x, whichever order it comes in.
        /// </summary>
        public void SetBoundMode(int left, int right, bool enable)
        {
            SetBoundVCute(left, right);
            m_bBoundEnable = enable;
        }

        /// <summary>
        /// Cuts the walk bound in x to a scene part (left and right as in SetBoundMode).
        /// </summary>
        public void SetBoundVCute(int left, int right)
        {
            m_nBoundLeft = System.Math.Min(left, right);
            m_nBoundRight = System.Math.Max(left, right);
        }

        public bool PointInBoundLR(long x)
        {
            if (!m_bBoundEnable)
                return true;
            return x >= m_nBoundLeft && x <= m_nBoundRight;
        }

        private bool InGrid(long x, long z)
        {
            if (!HasGrid)
                return true;
            return x >= m_nOriginX && x < m_nOriginX + (long)m_nWidth * m_nPickX
                && z >= m_nOriginZ && z < m_nOriginZ + (long)m_nHeight * m_nPickY;
        }

        /// <summary>
        /// Whether (x, z) is on the ground and inside the walk bound; outHigh gets its ground height.
        /// </summary>
        public bool PointInBoundH(long x, long z, ref long outHigh)
        {
            if (!InGrid(x, z) || !PointInBoundLR(x))
                return false;
            outHigh = GetHeight(x, z);
            return true;
        }

        /// <summary>
        /// The point moved into the ground and the walk bound.
        /// </summary>
        public LSVector FormatWalkBoundVec(LSVector pos)
        {
            LSVector ret = pos;
            ClampToBound(ref ret);
            return ret;
        }

        /// <summary>
        /// Whether the point was outside the ground or the walk bound; it is moved inside.
        /// </summary>
        public bool TestOutBound(ref LSVector pos)
        {
            LSVector old = pos;
            ClampToBound(ref pos);
            return old.x != pos.x || old.z != pos.z;
        }

        private void ClampToBound(ref LSVector pos)
        {
            if (m_bBoundEnable)
            {
                if (pos.x < m_nBoundLeft) pos.x = m_nBoundLeft;
                if (pos.x > m_nBoundRight) pos.x = m_nBoundRight;
            }
            if (HasGrid)
            {
                long maxX = m_nOriginX + (long)m_nWidth * m_nPickX - 1;
                long maxZ = m_nOriginZ + (long)m_nHeight * m_nPickY - 1;
                if (pos.x < m_nOriginX) pos.x = m_nOriginX;
                if (pos.x > maxX) pos.x = maxX;
                if (pos.z < m_nOriginZ) pos.z = m_nOriginZ;
                if (pos.z > maxZ) pos.z = maxZ;
            }
        }

        #endregion

        #region cells

        private static long FloorDiv(long a, long b)
        {
            long q = a / b;
            if ((a % b != 0) && ((a < 0) != (b < 0)))
                q--;
            return q;
        }

        /// <summary>
        /// The cell of the point, clamped into the grid (0, 0 without pick data).
        /// </summary>
        public void PointToIndex(LSVector pos, out int indexX, out int indexY)
        {
            indexX = 0;
            indexY = 0;
            if (!HasGrid)
                return;
            long ix = FloorDiv(pos.x - m_nOriginX, m_nPickX);
            long iy = FloorDiv(pos.z - m_nOriginZ, m_nPickY);
            indexX = (int)(ix < 0 ? 0 : (ix >= m_nWidth ? m_nWidth - 1 : ix));
            indexY = (int)(iy < 0 ? 0 : (iy >= m_nHeight ? m_nHeight - 1 : iy));
        }

        /// <summary>
        /// The cell, or null outside the grid or without pick data.
        /// </summary>
        public LSGroundPickInfo GetPointInfo(int indexX, int indexY)
        {
            if (!HasGrid || indexX < 0 || indexY < 0 || indexX >= m_nWidth || indexY >= m_nHeight)
                return null;
            return m_arrPoint[indexX, indexY];
        }

        private LSGroundPickInfo GetCell(long x, long z)
        {
            if (!HasGrid || !InGrid(x, z))
                return null;
            int ix, iy;
            PointToIndex(new LSVector(x, 0, z), out ix, out iy);
            return m_arrPoint[ix, iy];
        }

        private long GetHeight(long x, long z)
        {
            LSGroundPickInfo cell = GetCell(x, z);
            return cell != null ? cell.vecPos.y : 0;
        }

        private bool CellBlocked(int ix, int iy)
        {
            LSGroundPickInfo cell = m_arrPoint[ix, iy];
            if (cell.blocked)
                return true;
            int count;
            return m_dicBlocker.TryGetValue(iy * m_nWidth + ix, out count) && count > 0;
        }

        /// <summary>
        /// Whether the point is blocked, ignoring the grid edge and the walk bound.
        /// </summary>
        public bool PointBeBlockedNoBound(ref long x, ref long z)
        {
            if (!HasGrid || !InGrid(x, z))
                return false;
            int ix, iy;
            PointToIndex(new LSVector(x, 0, z), out ix, out iy);
            return CellBlocked(ix, iy);
        }

        /// <summary>
        /// Whether the point is off the ground, outside the walk bound or on a blocked cell.
        /// </summary>
        public bool PointBeBlocked(ref LSVector pos)
        {
            if (!InGrid(pos.x, pos.z) || !PointInBoundLR(pos.x))
                return true;
            return PointBeBlockedNoBound(ref pos.x, ref pos.z);
        }

        public bool PointBeBlocked(LSVector pos)
        {
            return PointBeBlocked(ref pos);
        }

        /// <summary>
        /// Ground height under the point (0 off the ground).
        /// </summary>
        public long CalculatePointHeight(ref LSVector pos)
        {
            return GetHeight(pos.x, pos.z);
        }

        /// <summary>
        /// Moves z to the centre of the nearest unblocked cell in the column at x (nearer cells
        /// first, lower z first on a tie); z is kept when its own cell is free or none is.
        /// </summary>
        public void CalculatePointNotBlockZ(long x, ref long z)
        {
            if (!HasGrid)
                return;
            int ix, iy;
            PointToIndex(new LSVector(x, 0, z), out ix, out iy);
            if (!CellBlocked(ix, iy))
                return;
            for (int d = 1; d < m_nHeight; d++)
            {
                if (iy - d >= 0 && !CellBlocked(ix, iy - d))
                {
                    z = m_arrPoint[ix, iy - d].vecPos.z;
                    return;
                }
                if (iy + d < m_nHeight && !CellBlocked(ix, iy + d))
                {
                    z = m_arrPoint[ix, iy + d].vecPos.z;
                    return;
                }
            }
        }

        #endregion

        #region movement

        /// <summary>
        /// Whether an entity can stand at the point.
        /// </summary>
        public bool TestCanGo(ref LSVector pos)
        {
            return !PointBeBlocked(ref pos);
        }

        /// <summary>
        /// Checks a step from oldPos to nextPos per axis: canGoX when (next x, old z) is free,
        /// canGoZ when (final x, next z) is free. A blocked axis keeps its old value in nextPos.
        /// </summary>
        public void TestCanGo(ref LSVector oldPos, ref LSVector nextPos, out bool canGoX, out bool canGoZ)
        {
            LSVector probe = new LSVector(nextPos.x, nextPos.y, oldPos.z);
            canGoX = !PointBeBlocked(ref probe);
            if (!canGoX)
                nextPos.x = oldPos.x;
            probe = new LSVector(nextPos.x, nextPos.y, nextPos.z);
            canGoZ = !PointBeBlocked(ref probe);
            if (!canGoZ)
                nextPos.z = oldPos.z;
        }

        /// <summary>
        /// As TestCanGo; when x is blocked, newPosX gets the farthest x toward the next point that
        /// is still free (the edge of the last free cell), which the caller may move to.
        /// </summary>
        public void TestCanGoFix(ref LSVector oldPos, ref LSVector nextPos, out bool canGoX, out bool canGoZ, ref long newPosX)
        {
            long targetX = nextPos.x;
            TestCanGo(ref oldPos, ref nextPos, out canGoX, out canGoZ);
            if (canGoX)
                return;
            newPosX = oldPos.x;
            long step = targetX > oldPos.x ? m_nPickX : -m_nPickX;
            long x = oldPos.x;
            while (step > 0 ? x < targetX : x > targetX)
            {
                long nx = x + step;
                if (step > 0 ? nx > targetX : nx < targetX)
                    nx = targetX;
                LSVector probe = new LSVector(nx, oldPos.y, oldPos.z);
                if (PointBeBlocked(ref probe))
                {
                    if (HasGrid)
                    {
                        int ix, iy;
                        PointToIndex(probe, out ix, out iy);
                        long edge = m_nOriginX + (long)ix * m_nPickX;
                        newPosX = step > 0 ? edge - 1 : edge + m_nPickX;
                        if (step > 0 ? newPosX < oldPos.x : newPosX > oldPos.x)
                            newPosX = oldPos.x;
                    }
                    else
                    {
                        newPosX = x;
                    }
                    return;
                }
                x = nx;
                newPosX = x;
            }
        }

        /// <summary>
        /// Walks from fromPos toward toPos one cell at a time and stops toPos at the last free
        /// point before a blocked one.
        /// </summary>
        public void FixNextPos(ref LSVector fromPos, ref LSVector toPos)
        {
            long dx = toPos.x - fromPos.x;
            long dz = toPos.z - fromPos.z;
            long adx = dx < 0 ? -dx : dx;
            long adz = dz < 0 ? -dz : dz;
            long steps = System.Math.Max(adx / m_nPickX, adz / m_nPickY) + 1;
            LSVector last = fromPos;
            for (long i = 1; i <= steps; i++)
            {
                LSVector p = new LSVector(fromPos.x + dx * i / steps, toPos.y, fromPos.z + dz * i / steps);
                if (PointBeBlocked(ref p))
                {
                    toPos.x = last.x;
                    toPos.z = last.z;
                    return;
                }
                last = p;
            }
        }

        #endregion

        #region blockers and ground entities

        /// <summary>
        /// Visits the cells of an area sizeX × sizeY cells centred on the point.
        /// </summary>
        private void ForArea(LSVector center, int sizeX, int sizeY, System.Action<int, int> visit)
        {
            if (!HasGrid)
                return;
            int cx, cy;
            PointToIndex(center, out cx, out cy);
            if (sizeX < 1) sizeX = 1;
            if (sizeY < 1) sizeY = 1;
            int x0 = cx - (sizeX - 1) / 2;
            int y0 = cy - (sizeY - 1) / 2;
            for (int iy = y0; iy < y0 + sizeY; iy++)
            {
                for (int ix = x0; ix < x0 + sizeX; ix++)
                {
                    if (ix >= 0 && iy >= 0 && ix < m_nWidth && iy < m_nHeight)
                        visit(ix, iy);
                }
            }
        }

        /// <summary>
        /// Adds (or, with add false, takes away) a blocker over the area around the point; an
        /// entity whose block area is empty (a pit you step into) blocks nothing.
        /// </summary>
        public void AddBlocker(LSVector pos, int sizeX, int sizeY, bool add)
        {
            if (sizeX <= 0 || sizeY <= 0)
                return;
            ForArea(pos, sizeX, sizeY, (ix, iy) =>
            {
                int key = iy * m_nWidth + ix;
                int count;
                m_dicBlocker.TryGetValue(key, out count);
                count += add ? 1 : -1;
                if (count > 0)
                    m_dicBlocker[key] = count;
                else
                    m_dicBlocker.Remove(key);
            });
        }

        /// <summary>
        /// Lays the entity on the area sizeX × sizeY cells around its position plus offset; area
        /// gets the area's world bounds (x, z).
        /// </summary>
        public void AddGroundEntity(LSEntity entity, int sizeX, int sizeY, Matrix2x2 area, LSVector offset)
        {
            LSVector center = entity.Transform.Pos + offset;
            AddGroundEntity(entity, center, sizeX, sizeY);
            if (area == null)
                return;
            long halfX = (long)(sizeX < 1 ? 1 : sizeX) * m_nPickX / 2;
            long halfZ = (long)(sizeY < 1 ? 1 : sizeY) * m_nPickY / 2;
            area.MinX = center.x - halfX;
            area.MaxX = center.x + halfX;
            area.MinY = center.z - halfZ;
            area.MaxY = center.z + halfZ;
        }

        public void AddGroundEntity(LSEntity entity, int sizeX, int sizeY, Matrix2x2 area)
        {
            AddGroundEntity(entity, sizeX, sizeY, area, LSVector.Zero);
        }

        /// <summary>
        /// Lays the entity on the cell at the point.
        /// </summary>
        public void AddGroundEntity(LSEntity entity, LSVector pos)
        {
            AddGroundEntity(entity, pos, 1, 1);
        }

        /// <summary>
        /// Lays the entity on the area sizeX × sizeY cells around the point.
        /// </summary>
        public void AddGroundEntity(LSEntity entity, LSVector pos, int sizeX, int sizeY)
        {
            if (entity == null)
                return;
            List<LSGroundPickInfo> cells;
            if (!m_dicGroundEntity.TryGetValue(entity, out cells))
            {
                cells = new List<LSGroundPickInfo>();
                m_dicGroundEntity.Add(entity, cells);
            }
            ForArea(pos, sizeX, sizeY, (ix, iy) =>
            {
                LSGroundPickInfo cell = m_arrPoint[ix, iy];
                if (cell.entityList == null)
                    cell.entityList = new List<LSEntity>();
                if (!cell.entityList.Contains(entity))
                {
                    cell.entityList.Add(entity);
                    cells.Add(cell);
                }
            });
        }

        /// <summary>
        /// Takes the entity off every cell it lies on; the area arguments of the overloads only
        /// mirror the ones it was laid with.
        /// </summary>
        public void RemoveGroundEntity(LSEntity entity, int sizeX, int sizeY, LSVector offset)
        {
            RemoveGroundEntity(entity);
        }

        public void RemoveGroundEntity(LSEntity entity, LSVector pos, int sizeX, int sizeY)
        {
            RemoveGroundEntity(entity);
        }

        public void RemoveGroundEntity(LSEntity entity, int sizeX, int sizeY)
        {
            RemoveGroundEntity(entity);
        }

        private void RemoveGroundEntity(LSEntity entity)
        {
            List<LSGroundPickInfo> cells;
            if (entity == null || !m_dicGroundEntity.TryGetValue(entity, out cells))
                return;
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].entityList != null)
                    cells[i].entityList.Remove(entity);
            }
            m_dicGroundEntity.Remove(entity);
        }

        /// <summary>
        /// The other ground entities on the cells around the entity (range cells each way).
        /// </summary>
        private List<LSEntity> GetGroundEntities(LSEntity entity, int range)
        {
            List<LSEntity> list = new List<LSEntity>();
            if (!HasGrid || entity == null)
                return list;
            ForArea(entity.Transform.Pos, range * 2 + 1, range * 2 + 1, (ix, iy) =>
            {
                List<LSEntity> onCell = m_arrPoint[ix, iy].entityList;
                if (onCell == null)
                    return;
                for (int i = 0; i < onCell.Count; i++)
                {
                    // Both worlds lay their entities on the one grid; only the entity's own world's count.
                    if (onCell[i] != entity && onCell[i].EntityWorld == entity.EntityWorld && !list.Contains(onCell[i]))
                        list.Add(onCell[i]);
                }
            });
            return list;
        }

        /// <summary>
        /// Ground entities on the cell under the entity (dead heroes waiting for a revive among
        /// them).
        /// </summary>
        public List<LSEntity> GetPlayerList(LSEntity entity)
        {
            return GetGroundEntities(entity, 0);
        }

        public List<LSEntity> HasBrokenItem(LSEntity entity)
        {
            return GetGroundEntities(entity, 0).FindAll(e => e.IsBrokenItem);
        }

        /// <summary>
        /// Dropped items within range cells of the entity.
        /// </summary>
        public List<LSEntity> HasDropedItem(LSEntity entity, int range)
        {
            return GetGroundEntities(entity, range).FindAll(e => e.IsDropItem);
        }

        /// <summary>
        /// A jump point lying on the cell, or null.
        /// </summary>
        public LSEntity GetHasJumpPointEntity(int indexX, int indexY)
        {
            LSGroundPickInfo cell = GetPointInfo(indexX, indexY);
            if (cell == null || cell.entityList == null)
                return null;
            for (int i = 0; i < cell.entityList.Count; i++)
            {
                if (cell.entityList[i].IsJumpPoint)
                    return cell.entityList[i];
            }
            return null;
        }

        /// <summary>
        /// Tells the ground entities under a hero that it stands on them: pits get
        /// ENTTIY_MSG_PIT_ENTERENTITY, dropped items InEntity, the others ID_ENTITY_ENTER_RANGE.
        /// </summary>
        public void CheckGroundEntity(LSEntity entity)
        {
            List<LSEntity> list = GetGroundEntities(entity, 0);
            for (int i = 0; i < list.Count; i++)
            {
                LSEntity ground = list[i];
                if (ground.IsPit || ground.Kind == (int)LSEntityKind.LSEntityKind_RUDER)
                    ground.ProcessMsg<LSEntity>(ENTITY_MSG.ENTTIY_MSG_PIT_ENTERENTITY, entity);
                else if (ground.IsDropItem)
                    ground.ProcessMsg<LSEntity>((int)DgMsgID.InEntity, entity);
                else
                    ground.ProcessMsg<LSEntity>(MessageID.ID_ENTITY_ENTER_RANGE, entity);
            }
        }

        #endregion
    }
}
