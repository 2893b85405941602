namespace BattleLogic
{
    /// <summary>
    /// States a flying missile moves on to: exploding is the missile hit-action state; dropping a bomb (its landing with a follow-up missile) is LSMissileState_DroppingBomb.
    /// </summary>
    public enum StateTypeObserver
    {
        LSMovingMissileStateEvent_Exploding = (int)GameData.LSEntityStateType.MSHitAction,
        LSMovingMissileStateEvent_DroppingBomb = 1110,
    }
}
