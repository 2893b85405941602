/*
 * Per-node ground data: a path node with a version stamp beside the static NodeNowVersion, a
 * position, blocked and dropped-item flags, and an entity list and ID.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    public class LSGroundPickInfo
    {
        public static int NodeNowVersion = 1;

        public int NodeState = 0;
        public int NodeVersion = 0;
        public sPathNode NodeInfo = null;


        public LSVector vecPos = LSVector.Zero;
        public bool blocked = false;
        public bool bDropedItem = false;


        public List<LSEntity> entityList = null;
        public int nEntityID = 0;

    }
}
