using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The copy directory (Table/SceneDirInfoData.xml): PvM and PvP copies with their map name and
    /// stages, and the MOBA game event tips.
    /// </summary>
    public class SceneDirInfoData
    {
        public List<sCopyInfo> listPvmCopy = new List<sCopyInfo>();
        public List<sCopyInfo> listPvpCopy = new List<sCopyInfo>();
        public List<Mobalanguage_GameEvent> listGameEventTips = new List<Mobalanguage_GameEvent>();

        /// <summary>
        /// The copy with this id, looked for in both lists, PvM first: the callers that look a copy up
        /// by id whatever its kind (the scene preload, the fight timer, the entity world, the moba over
        /// condition) find a PvP-family copy (pvp, kof, moba, ...) in listPvpCopy too. Copy ids are
        /// unique over both lists. False when there is none.
        /// </summary>
        public bool GetPvmCopyInfo(int copyID, out sCopyInfo info)
        {
            info = Find(listPvmCopy, copyID) ?? Find(listPvpCopy, copyID);
            return info != null;
        }

        /// <summary>The copy with this id (as above); copy ids are unique over groups, so the group is not needed.</summary>
        public bool GetPvmCopyInfo(int groupID, int copyID, out sCopyInfo info)
        {
            return GetPvmCopyInfo(copyID, out info);
        }

        public bool GetPVPCopyInfo(int groupID, int copyID, ref sCopyInfo info)
        {
            info = Find(listPvpCopy, copyID);
            return info != null;
        }

        /// <summary>The copy with this id, PvM first, then PvP.</summary>
        public bool GetAllCopyInfo(int groupID, int copyID, ref sCopyInfo info)
        {
            return GetPvmCopyInfo(copyID, out info);
        }

        public Mobalanguage_GameEvent GetGameEventTips(string eventType)
        {
            for (int i = 0; i < listGameEventTips.Count; i++)
            {
                if (listGameEventTips[i].eventType == eventType)
                {
                    return listGameEventTips[i];
                }
            }
            return null;
        }

        private static sCopyInfo Find(List<sCopyInfo> list, int copyID)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].copyTbl != null && list[i].copyTbl.nCopyId == copyID)
                {
                    return list[i];
                }
            }
            return null;
        }
    }
}
