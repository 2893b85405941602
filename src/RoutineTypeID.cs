namespace BattleLogic
{
    /// <summary>
    /// Game messages of the scenario routines: a logic command to run on a later frame (the
    /// command manager's lsMsgID.GameOverCommand), and a scene animation to play, sent with
    /// { resource, animation, hero moves, camera stays, delete after } (184000, apart from the
    /// other message id sets).
    /// </summary>
    public static class RoutineTypeID
    {
        public const int GM_LOGIC_COMMAND = lsMsgID.GameOverCommand;
        public const int GM_SCENE_ANIMATION = 184000;
    }
}
