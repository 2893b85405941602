namespace BattleLogic
{
    /// <summary>
    /// Copy states of the PvM team copy; each is the StateType id of the same state.
    /// </summary>
    public enum LSPVMCopyStateType
    {
        PVM_CPS_NORMAL = (int)StateType.Team_StateType_Normal,
    }
}
