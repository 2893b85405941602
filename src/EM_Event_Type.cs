namespace BattleLogic
{
    /// <summary>
    /// Codes of AI walk events: walking straight to a point, or to a point picked specially
    /// (detour, escape, follow). The locomotion state keeps the code with the event.
    /// </summary>
    public enum EM_Event_Type
    {
        EET_VISIT_DIRECT = 1,
        EET_VISIT_DIRECT_SPECIAL = 2,
    }
}
