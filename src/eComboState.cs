namespace BattleLogic
{
    /// <summary>
    /// State of the client's combo counter, sent with DgMsgID.DG_COMBO_STATE_CHANGE.
    /// </summary>
    public enum eComboState
    {
        COMBO_STATE_SHOW = 1,
    }
}
