namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 104000, apart from the other message id sets.
    /// </summary>
    public enum CliSvrEventDef
    {
        ChangeSkill = 104000,
        LocalRoleActiveSkill,
    }
}
