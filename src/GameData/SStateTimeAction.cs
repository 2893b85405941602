namespace GameData
{
    /// <summary>
    /// One step of a timed skill sequence: the skill it casts and the cooldown (seconds) before
    /// the next step may follow.
    /// </summary>
    public struct SStateTimeAction
    {
        public int skillId;
        public int cd;
    }
}
