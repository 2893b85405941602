namespace BattleLogic
{
    /// <summary>
    /// Shared definitions of the entity code.
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// Keys of the animation speed modifiers a model keeps (ModifyAnimSpeed, ClearAnimSpeed),
        /// so each source of slowing can be set and cleared on its own.
        /// </summary>
        public enum AnimSpeedTag
        {
            Tag_TimeSacle = 1,
            Tag_KeepSlowDown = 2,
        }
    }
}
