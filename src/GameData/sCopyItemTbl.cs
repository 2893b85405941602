using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The table row of a copy: its type, fight score, win and lose conditions, rooms, and the
    /// fight-pressure ratios between heroes and monsters.
    /// </summary>
    public class sCopyItemTbl
    {
        /// <summary>An extra condition of the copy and its time value (seconds).</summary>
        public class ExtraCondData
        {
            public eCopyExtraType cond;
            public int nTimeValue;
        }

        public int nCopyId;
        public eGroupType copyType;
        public int nFightScore;
        public string allRoom;
        public bool bCopyOverNotMove;
        public int sceneManagerEntityBuddyId;
        public int unLockMagicWeapon;
        public ExtraCondData extraCondData;
        public string extraWinCond;
        public string extraWinCondDesc;
        public string extraLoseCond;
        public string extraLoseCondDesc;
        public bool bFightPressHtoM;
        public bool bFightPressHtoMDiffi;
        public bool bFightPressMtoH;
        public bool bFightPressMtoHDiffi;
        public int maxHtoMRatio;
        public int maxMtoHRatio;
        /// <summary>Pressure thresholds, highest first, each a key of heroToMonsterRatioDict.</summary>
        public List<int> heroToMonsterRatioKeyList = new List<int>();
        public Dictionary<int, int> heroToMonsterRatioDict = new Dictionary<int, int>();
        /// <summary>Pressure thresholds, highest first, each a key of monsterToHeroRatioDict.</summary>
        public List<int> monsterToHeroRatioKeyList = new List<int>();
        public Dictionary<int, int> monsterToHeroRatioDict = new Dictionary<int, int>();
    }
}
