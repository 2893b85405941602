namespace GameData
{
    /// <summary>
    /// Kind of attack-free window an acting opens (the acting's AckFree event): which skills may
    /// cut the acting short.
    /// </summary>
    public enum LSAttackFreeType
    {
        LSAFT_None = 0,
        /// <summary>Any skill but the normal attack may cut in.</summary>
        LSAFT_DumaBeAckFree = 1,
    }
}
