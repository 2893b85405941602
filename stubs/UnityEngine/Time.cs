// Stands in for the Unity engine's UnityEngine.Time: frame timing, set by the program that runs the battle.
namespace UnityEngine
{
    /// <summary>
    /// Frame timing. The engine sets it each frame; here the start program sets it.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Seconds the last frame took.
        /// </summary>
        public static float deltaTime { get; set; }
    }
}
