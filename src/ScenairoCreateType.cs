namespace BattleLogic
{
    /// <summary>
    /// Which part of a scenario an action belongs to: its steps (LOCAL, 0), its end steps (END, 1),
    /// or a shared action every seat plays and a skip does not end (GLOBAL_SHARED).
    /// </summary>
    public enum ScenairoCreateType : byte
    {
        LOCAL = 0,
        END = 1,
        GLOBAL_SHARED = 2,
    }
}
