namespace AbstractVisual
{
    /// <summary>
    /// Events the visual layer sends into an entity's message pipe (ProcessMsg), for states that wait on the
    /// visual. Values start far above the logic's own message IDs.
    /// </summary>
    public enum EventDef
    {
        /// <summary>A flying visual (LSFlyComp) has reached its target.</summary>
        EventMoveEnd = 100001,
    }
}
