namespace BattleLogic
{
    /// <summary>
    /// Game-wide definitions as the scene code names them.
    /// </summary>
    public static class GameDefines
    {
        /// <summary>
        /// Copy and scene types; the same numbers as BattleLogic.CopyAndSceneType, which are the
        /// copy type numbers of the battle seed.
        /// </summary>
        public enum CopyAndSceneType
        {
            pvm = 1,
            newbie = 2,
            pvr = 3,
            pvp = 4,
            team_normal = 5,
            team_elimit = 6,
            team_nightmare = 7,
            offlinepk = 8,
            kof = 9,
            promotion = 10,
            prelim = 11,
            challenge_gold = 12,
            challenge_exp = 13,
            challenge_runninghero = 14,
            challenge_stone = 15,
            challenge_contest = 16,
            team_guild = 17,
            team_mythic = 18,
            team_mythic_elimit = 19,
            challenge_delegateTask = 20,
            team_classic = 21,
            challenge_wudou = 22,
            moba = 23,
            tsports = 24,
            stand_alone = 25,
            challenge_tower = 26,
            fiveTrial = 27,
            guildChallenge = 28,
            challenge_gold_protectMonk = 29,
            practice = 30,
            free_fight = 31,
            abyss = 32,
            free_fight_2v2 = 33,
            boss_war = 34,
            heroes_war = 35,
            unknown_region = 36,
            daily_runninghero = 37,
            comboDamage = 38,
            sundryCopy = 39,
            trainHurt = 40,
            member_kongenvoy = 41,
            rogue = 42,
            ray_trace = 43,
        }
    }
}
