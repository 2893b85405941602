/*
 * Holds one seat's player as the battle starts from it. It has identity and display values, seat,
 * position and camp, the revive counters and state, equipment display data, and the heroes. Most
 * lists start empty. listGateItemInfo starts as null unless a caller assigns it.
 */
using System;
using System.Collections.Generic;
using protocol;

namespace GameData
{
    /// <summary>
    /// One player of a battle seed: identity, seat and camp, revive state, and the heroes.
    /// </summary>
    [Serializable]
    public class LSPlayerSeedData
    {
        public long playerGuid;
        public int nPlayerLevel;
        public int headIcon;
        public string sNickName;
        public int designation;
        public int seatIndex;
        public int nPosIndex;
        public int camp;
        public int fight_score;
        /// <summary>
        /// An int here, while LSHeroSeedData keeps isRobot as a bool.
        /// </summary>
        public int isRobot;
        public int is_pass_copy;
        public int curr_score_show;
        public int guild_help_num;

        /// <summary>
        /// The revive counts and time are shorts and the component state is a byte.
        /// </summary>
        public short MaxReviveTimes;
        public short CurReviveTimes;
        public short CurTeamMateReviveTimes;
        public short ReviveRemainTime;
        public byte ReviveCompState;
        public bool GiveUpRevive;
        public int ReviveItemId;
        public List<int> reviveNeedItemList = new List<int>();

        public AccessoryInfo accessory_info;
        public MasterShowInfo masterShowInfo;
        /// <summary>
        /// Has no initializer, unlike the other lists, so readers must handle null.
        /// </summary>
        public List<GateItemInfo> listGateItemInfo;
        public List<LSHeroSeedData> lstHeros = new List<LSHeroSeedData>();
    }
}
