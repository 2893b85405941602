namespace BattleLogic
{
    /// <summary>Missile owner kinds under the missile states' names (same values as LSEntityKind).</summary>
    public enum eEntityKind
    {
        /// <summary>A missile launcher entity that fires child missiles.</summary>
        EEK_LauncherChild = LSEntityKind.LSEntityKind_MISSILE_LAUNCHER,
    }
}
