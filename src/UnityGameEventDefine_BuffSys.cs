namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 168000, apart from the other message id sets.
    /// </summary>
    public enum UnityGameEventDefine_BuffSys
    {
        ShowBuffFlowTips = 168000,
    }
}
