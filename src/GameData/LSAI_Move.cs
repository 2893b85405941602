namespace GameData
{
    /// <summary>
    /// The move part of an AI action: where to go, at which pace, and whether to keep facing the
    /// target on the way.
    /// </summary>
    public struct LSAI_Move
    {
        public int Dir;
        public LSVector position;
        public bool bFaceHero;
        public LSPace pace;
    }
}
