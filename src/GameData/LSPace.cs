namespace GameData
{
    /// <summary>
    /// How fast an AI move goes. Default leaves it to the mover (EntityAgent runs when the
    /// destination is far and walks when it is near); RUN and Normal are other names some callers
    /// use for Run and Default.
    /// </summary>
    public enum LSPace
    {
        Default,
        Walk,
        Run,
        JOG,
        Slow,
        Defense,
        RUN = Run,
        Normal = Default,
    }
}
