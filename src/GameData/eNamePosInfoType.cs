namespace GameData
{
    /// <summary>
    /// Kind of a named position in a scene (born points, name tags).
    /// </summary>
    public enum eNamePosInfoType
    {
        TeamName_default = 0,
        TeamName_4ZG = 1,
        TeamName_4CY = 2,
        TeamName_3v3 = 3,
        MonsterName_BOSS = 4,
        EPosInfoType_InGame = 5,
        Customize = 6,
        NAMEPOS_TYPE_FREE_FIGHT = 7,
        eNamePos_CopyItem = 8,
        FriendBoss = 9,
        NPI_WAIT = 10,
    }
}
