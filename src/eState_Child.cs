namespace BattleLogic
{
    /// <summary>
    /// The dying and dead states of a hero (no item can be used in them); each is the
    /// LSEntityStateType id of the same state.
    /// </summary>
    public enum eState_Child
    {
        STATE_OF_PreDying = (int)GameData.LSEntityStateType.DeclareDead_Die,
        STATE_OF_Dying = (int)GameData.LSEntityStateType.Player_Die,
        STATE_OF_EstrangeLoss = (int)GameData.LSEntityStateType.Player_DieByDamage,
        STATE_OF_ZapSouled = (int)GameData.LSEntityStateType.DeadByDamage,
        STATE_OF_Diving = (int)GameData.LSEntityStateType.Dead,
        STATE_OF_SoulDied = (int)GameData.LSEntityStateType.Dead_DelayRevive,
        STATE_OF_Revive = (int)GameData.LSEntityStateType.Player_Revive,
    }
}
