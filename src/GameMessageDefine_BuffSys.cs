namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 125000, apart from the other message id sets.
    /// </summary>
    public enum GameMessageDefine_BuffSys
    {
        OnPerformBuffToShowIcon = 125000,
        OnPerformBuffToShowIconToSelf,
        RemoveBuffIconData,
        RemoveBuffIconDataToSelf,
        OnPerformBuffToUpdate,
        OnPerformBuffToUpdateToSelf,
    }
}
