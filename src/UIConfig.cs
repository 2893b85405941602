namespace BattleLogic
{
    /// <summary>
    /// Client UI panels the battle names; a member's name (ToString) is the panel's name.
    /// </summary>
    public enum UIConfig
    {
        UGUI_Sport_LoadingCtrl,
        UIFreeFightBattleLoading2v2Ctrl,
    }
}
