using System;
using System.Collections.Generic;
using protocol;

namespace GameData
{
    /// <summary>
    /// Everything a battle starts from: the copy and its first scene, the room, the random seed,
    /// every player with their heroes, and which seat is the local one. Built from the server's
    /// BattleSeedData by LSBattleHelper.ConstructBattleSeed. Every client of a room gets the same
    /// seed, so the lockstep logic starts alike everywhere.
    /// </summary>
    [Serializable]
    public class LSBattleSeedData
    {
        /// <summary>Copy and scene type, a CopyAndSceneType value.</summary>
        public int type;
        public int challenge_type;
        public int groupID;
        public int copyID;
        public int levelID;
        public int diff;
        public int firstSceneID;
        public int lastSceneID;
        public int nextDoorID;
        /// <summary>Logic frame to start from (reconnect).</summary>
        public uint frameNo;
        public long roomID;
        public int matchmaking_id;
        public int random_seed;
        /// <summary>Guid of the local player.</summary>
        public long playerGuid;
        /// <summary>Seat of the local player.</summary>
        public int selfSeatid;
        public int myTeamCamp;
        public bool isReconnect;
        /// <summary>Seconds of the copy already played (reconnect).</summary>
        public int copyElapseTime;
        public RoomAngleOfView selfView;

        public List<LSPlayerSeedData> listPlayerSeeds = new List<LSPlayerSeedData>();
        /// <summary>The local player's seed, one of listPlayerSeeds.</summary>
        public LSPlayerSeedData lsLocalPlayerSeedData;
        /// <summary>The players as the server sent them.</summary>
        public List<PlayerSeedData> lstPlayersFromServer = new List<PlayerSeedData>();
        /// <summary>Guids (as 32-bit ids) of the fighting players, then of the watchers, by seat.</summary>
        public List<uint> lstPlayerGuid = new List<uint>();
        public List<uint> lstWatchPlayerGuid = new List<uint>();
        public List<uint> allUserId = new List<uint>();

        public List<int> sceneBuffList = new List<int>();
        /// <summary>Buff given on entering a scene, by buff kind.</summary>
        public Dictionary<int, int> enterSceneBuff = new Dictionary<int, int>();
        /// <summary>Copy words (affixes) of the battle.</summary>
        public List<int> words = new List<int>();

        public long boss_cur_bedamage;
        public int mythic_level;
        public int towerID;
        public int cityID;
        public int suppress;
        public int running_hero_difficulty;
        public int running_hero_boss_hp;
    }
}
