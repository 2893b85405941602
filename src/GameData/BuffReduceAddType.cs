namespace GameData
{
    /// <summary>
    /// What changes the layer count of a buff (buffReduceAddParam).
    /// </summary>
    public enum BuffReduceAddType
    {
        BTRAT_BeAttacked = 0,
        BTRAT_Attack = 1,
        BTRAT_PhysicalDamage = 2,
    }
}
