using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>Doors of each stage (Table/DoorData.xml), keyed by stage id then door id.</summary>
    public class DoorData
    {
        /// <summary>The doors of one stage.</summary>
        public class SceneDoors
        {
            public Dictionary<int, DoorInfo> dictDoor = new Dictionary<int, DoorInfo>();
            /// <summary>The door AI (auto fight) leaves by; 0 when the stage has none.</summary>
            public int nAIDoorID;
            /// <summary>Where auto fight walks to reach each door, by door id.</summary>
            public Dictionary<int, LSVector> dictFindPathPos = new Dictionary<int, LSVector>();
        }

        public Dictionary<int, SceneDoors> dictScene = new Dictionary<int, SceneDoors>();

        public DoorInfo GetDoorInfo(int sceneID, int doorID)
        {
            SceneDoors doors;
            DoorInfo info = null;
            if (dictScene.TryGetValue(sceneID, out doors))
            {
                doors.dictDoor.TryGetValue(doorID, out info);
            }
            return info;
        }

        /// <summary>
        /// True when a door of the stage opens once the stage waits for the next round
        /// (DoorOpenCond.PVM_GAMEOVER_WAIT_NEXT).
        /// </summary>
        public bool HasWaitNextDoor(int sceneID)
        {
            SceneDoors doors;
            if (!dictScene.TryGetValue(sceneID, out doors))
                return false;
            foreach (DoorInfo door in doors.dictDoor.Values)
            {
                foreach (DoorOpenCondition condition in door.ListDoorOpenCondition)
                {
                    if (condition.eConditionType == DoorOpenCond.PVM_GAMEOVER_WAIT_NEXT)
                        return true;
                }
            }
            return false;
        }

        /// <summary>True when the stage has an AI door; info is that door.</summary>
        public bool IsAIDoor(int sceneID, out DoorInfo info)
        {
            info = null;
            SceneDoors doors;
            if (dictScene.TryGetValue(sceneID, out doors) && doors.nAIDoorID != 0)
            {
                info = GetDoorInfo(sceneID, doors.nAIDoorID);
            }
            return info != null;
        }

        /// <summary>
        /// The auto-fight point of the door nearest to pos (the first on a tie); pos itself when
        /// the stage has none.
        /// </summary>
        public LSVector GetAutoFightFindPathDoorDestPos(int sceneID, LSVector pos)
        {
            SceneDoors doors;
            if (!dictScene.TryGetValue(sceneID, out doors))
            {
                return pos;
            }
            bool found = false;
            LSVector result = pos;
            foreach (LSVector point in doors.dictFindPathPos.Values)
            {
                if (!found || LSVector.Distance(pos, point) < LSVector.Distance(pos, result))
                {
                    result = point;
                    found = true;
                }
            }
            return result;
        }
    }
}
