namespace Tableload
{
    /// <summary>
    /// Kinds of NPC in the Buddy table (StrucCTblBuddy.m_nNPCtype).
    /// </summary>
    public enum E_NPCTYPE
    {
        E_NPC_BOSS = 1,
        /// <summary>A boss that only the client spawns.</summary>
        E_NPC_CLIENT_BOSS = 2,
    }
}
