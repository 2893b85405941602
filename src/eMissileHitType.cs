namespace BattleLogic
{
    /// <summary>
    /// Ids of a missile's hit-launch entries (EventMissileHitLaunch.m_nID): what the missile hit
    /// when the entry launches its follow-up missile. Ids 1 (a target) and 2 (the launcher's aim)
    /// are named by number where they are used; GROUND is the ground.
    /// </summary>
    public enum eMissileHitType
    {
        GROUND = 3,
    }
}
