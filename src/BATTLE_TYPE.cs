namespace BattleLogic
{
    /// <summary>
    /// Battle kinds by the numbers of LSBattleSeedData.type, as the count protection names them;
    /// kinds that are copy types keep the CopyAndSceneType number.
    /// </summary>
    public enum BATTLE_TYPE
    {
        BATTLE_TYPE_OFFLINE_PVP = CopyAndSceneType.offlinepk,
        BATTLE_TYPE_TEAM_PVP = CopyAndSceneType.free_fight_2v2,
        BATTLE_TYPE_TREASURE_BATTLE = 50,
        BATTLE_TYPE_GRANDPRIX_BATTLE = 51,
        BATTLE_TYPE_JUEWEI = 52,
        BATTLE_TYPE_ACTIVITY_ARENA = 53,
        BATTLE_TYPE_CHALLENGE_BLACK = 54,
    }
}
