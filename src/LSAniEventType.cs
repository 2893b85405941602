namespace BattleLogic
{
    /// <summary>
    /// Animation events a state receives (OnAnimationEvent), raised by vehicles when a mount
    /// animation or a path point is reached.
    /// </summary>
    public enum LSAniEventType
    {
        JumpIn = 0,
        JumpOut = 1,
        MonsterSpeak = 2,
        MonsterCry = 3,
    }
}
