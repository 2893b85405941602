namespace GameData
{
    /// <summary>
    /// How a monster leaves the scene (EntranceParam.actLeave).
    /// </summary>
    public enum LeaveAction
    {
        direct = 0,
        goAway = 1,
        monsGoIn = 2,
        JumpLeave = 3,
        useSkill = 4,
        kapu = 5,
    }
}
