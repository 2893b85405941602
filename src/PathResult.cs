/*
 * Holds an A* search result as a fixed-size array of grid points with a read cursor, alongside
 * structs that carry path-following data. Callers read points through Next, which advances
 * m_nFirst until it reaches m_nLast. MoveDirX and MoveDirY give the total displacement from the
 * first stored point to the last one. VerifyOverwrite and Overwrite compare and copy the array,
 * both indexes and the target point for snapshot state.
 */
using System.Collections.Generic;
using GFramework;
using UnityEngine;

namespace BattleLogic
{
    // A星搜索结果返回的路径数据
    public partial class PathResult : ISnapshotData
    {
        public PathResult()
        {
            // The array is sized Max_Depth + 1 so that every index from 0 to Max_Depth is valid.
            m_Path = new PathPos[(int) PathDefine.Max_Depth + 1];
        }

        /// <summary>
        /// 清空路径数据
        /// </summary>
        public void ClearPath()
        {
            // Setting first equal to last makes the path read as empty, and all Max_Depth + 1
            // slots are zeroed.
            m_nFirst = m_nLast = 0;
            for (int i = 0; i <= (int) PathDefine.Max_Depth; i++)
            {
                m_Path[i].nX = 0;
                m_Path[i].nY = 0;
            }
        }

        /// <summary>
        /// 找到下一个坐标，如果没有了，返回false
        /// </summary>
        /// <param name="nX"></param>
        /// <param name="nY"></param>
        /// <returns></returns>
        public bool Next(ref int nX, ref int nY)
        {
            // Points from m_nFirst up to but not including m_nLast are still unread. Example: with
            // m_nFirst 0 and m_nLast 3, three calls return true, and the fourth returns false and
            // leaves nX and nY unchanged.
            if (m_nFirst != m_nLast)
            {
                nX = m_Path[m_nFirst].nX;
                nY = m_Path[m_nFirst].nY;
                m_nFirst++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取移动的X的方向
        /// </summary>
        public int MoveDirX()
        {
            // Measures from slot 0 rather than the cursor, so the result ignores how far Next has
            // advanced. Example: points (1,1), (2,1), (4,3) with m_nLast 3 give 3 here and 2 from
            // MoveDirY. With m_nLast 0 the index becomes -1 and the read throws.
            int nDir = m_Path[m_nLast - 1].nX - m_Path[0].nX;
            return nDir;
        }

        /// <summary>
        /// 获取移动的Y的方向
        /// </summary>
        public int MoveDirY()
        {
            int nDir = m_Path[m_nLast - 1].nY - m_Path[0].nY;
            return nDir;
        }

        public virtual void VerifyOverwrite(string path, PathResult other)
        {
            if (m_Path == null)
            {
                if (other.m_Path != null)
                    OverwriteManager.PushErrorOverwrite($"{path}-m_Path", "null", "not null");
            }
            else
            {
                m_Path.VerifyOverwrite($"{path}-m_Path", other.m_Path);
            }

            if (m_nFirst != other.m_nFirst)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-m_nFirst", m_nFirst.ToString(), other.m_nFirst.ToString());
            }

            if (m_nLast != other.m_nLast)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-m_nLast", m_nLast.ToString(), other.m_nLast.ToString());
            }

            if (targetX != other.targetX)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-targetX", targetX.ToString(), other.targetX.ToString());
            }

            if (targetZ != other.targetZ)
            {
                OverwriteManager.PushErrorOverwrite($"{path}-targetZ", targetZ.ToString(), other.targetZ.ToString());
            }
        }

        public virtual void Overwrite(PathResult other)
        {
            if (this.HasOverwrite()) return;
            if (other.m_Path == null)
            {
                m_Path = null;
            }
            else
            {
                // The array is reallocated only on a length mismatch. Otherwise the existing array
                // is filled in place.
                if (m_Path == null || m_Path.Length != other.m_Path.Length)
                    m_Path = new PathPos[other.m_Path.Length];
                m_Path.Overwrite(other.m_Path);
            }

            m_nFirst = other.m_nFirst;
            m_nLast = other.m_nLast;
            targetX = other.targetX;
            targetZ = other.targetZ;
            Overwrite_Custom(other);
        }

        public PathPos[] m_Path;


        //当前下标
        public int m_nFirst;

        //最大下标
        public int m_nLast;
        public int targetX; // 寻路目标点
        public int targetZ; // 寻路目标点
    }

    public struct sPathData
    {
        public PathResult           path;       // 寻路路径
        public List<DirMove>        moveList;   // 方向移动量列表
        public static sPathData     Clear()
        {
            sPathData data;
            data.path       = null;
            data.moveList   = null;
            return data;
        }

        /// <summary>
        /// Copies of this struct share the same list object. Clearing it before dropping the
        /// reference empties the list for every copy, while only this copy's fields become null.
        /// </summary>
        public void ClearData()
        {
            path        = null;
            if (moveList != null)
            {
                moveList.Clear();
                moveList = null;
            }
        }
    }

    public struct DirMove
    {
        public LSVector vecDir;
        public int timeX;
        public int timeZ;
        public LSVector vecPos;
        public int velX;
        public int velY;
        /// <summary>
        /// A new zeroed value is built on every access.
        /// </summary>
        public static DirMove Clear => new DirMove()
        {
            vecDir = LSVector.Zero,
            timeX = 0,
            timeZ = 0,
            vecPos = LSVector.Zero,
            velX = 0,
            velY = 0,
        };
    }
}
