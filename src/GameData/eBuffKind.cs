namespace GameData
{
    /// <summary>
    /// Kind of a buff template (ebuffKind); some kinds are named by the buff id they stand for.
    /// </summary>
    public enum eBuffKind
    {
        Buff = 0,
        Debuff = 1,
        BK_Attack = 2,
        BK_Ctrl = 3,
        OBJ_STONE = 4,
        eBuff_Drug_012 = 5,
        eBuff_AbsorbOnPut3011 = 6,
    }
}
