namespace BattleLogic
{
    /// <summary>
    /// States a flying missile moves on to: exploding is the missile hit-action state; dropping a bomb has an id no missile registers.
    /// </summary>
    public enum StateTypeObserver
    {
        LSMovingMissileStateEvent_Exploding = (int)GameData.LSEntityStateType.MSHitAction,
        LSMovingMissileStateEvent_DroppingBomb = 1110,
    }
}
