/*
 * Logging enums: a detail level, an object filter, a scenario tag and a message type.
 */
using UnityEngine;
using GFramework;
using System;

namespace BattleLogic
{
    public enum LogLevel
    {
        Basics = 0,
        Primary = 1,
        Intermediate = 2,
        Senior = 3
    }

    /// <summary>
    /// The values act as bits: PlayerMonster 6 is Player 2 plus Monster 4, and All 14 is 2 + 4 + 8.
    /// </summary>
    public enum LogObject
    {
        Non = 0,
        Player = 2,
        Monster = 4,
        PlayerMonster = 6,
        Pits = 8,
        PlayerPits = 10,
        MonsterPits = 12,
        All = 14,
    }

    public enum LogTag
    {
        non,
        pvp,
        team_normal,
        team_mythic,
        moba,
        tsports,
        offline_tsport,
        guild_battle,
        raidCopy,
        freefight,
        all,
    }

    public enum LogType
    {
        Error = 0,
        Warning = 1,
        Log = 2,
        Exception = 3,
    }
}
