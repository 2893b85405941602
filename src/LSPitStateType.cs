namespace BattleLogic
{
    /// <summary>
    /// States of a pit; each is the LSEntityStateType id the pit main state registers for it.
    /// </summary>
    public enum LSPitStateType
    {
        Idle = (int)GameData.LSEntityStateType.Idle,
        BeAttack = (int)GameData.LSEntityStateType.Wakeup,
        Dead = (int)GameData.LSEntityStateType.BossDead,
    }
}
