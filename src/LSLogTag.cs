namespace BattleLogic
{
    /// <summary>
    /// Subject of an LSLog line, printed in front of it in brackets.
    /// </summary>
    public enum LSLogTag
    {
        Default,
        Undefine,
        Battle,
        Common,
        Copy,
        DgMsgID,
        Game,
        Info,
        JUDGE,
        LSBuffSystem,
        LogDefault,
        Skill,
        Task,
    }
}
