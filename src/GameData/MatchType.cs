namespace GameData
{
    /// <summary>
    /// 对局的匹配类型（MatchModuleData 里按匹配 id 查到的整数）。max 不是真实类型：
    /// 按它查技能等级数据时取不分类型的默认数据。
    /// </summary>
    public enum MatchType
    {
        None = 0,
        MT_TEAM = 1,
        MT_PUZZLE = 2,
        MATCH_TYPE_WATCHER = 3,
        MATCH_TYPE_GAME_TEST = 4,
        max,
    }
}
