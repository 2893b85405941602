namespace GameData
{
    /// <summary>
    /// One action an AI asks its entity to do: EventType is the entity state to enter (a move
    /// fills MoveInfo), Times a length in frames (an idle's wait).
    /// </summary>
    public struct LSAIActionEvent
    {
        public int EventType;
        public LSAI_Move MoveInfo;
        public int Times;

        /// <summary>
        /// An empty event, the start of every event the AI builds.
        /// </summary>
        public static LSAIActionEvent Clear
        {
            get { return new LSAIActionEvent(); }
        }
    }
}
