namespace GameData
{
    /// <summary>
    /// Ids of the control states an object can be in (stun, petrify, turn, …). The ids 13 and 38
    /// are control states the code names only by number, so no member takes them.
    /// </summary>
    public enum ObjState
    {
        Stun = 1,
        Petrified = 2,
        Frozen = 3,
        Death = 4,
        Unyielding = 5,
        Hibernate = 6,
        UnableMove = 7,
        UnableFight = 8,
        UnableMagic = 9,
        UnableStateAdd = 10,
        UnableStateFilter = 11,
        UnableAction = 12,
        Confinement = 14,
        TURN_RIGHT = 15,
        TURN_LEFT = 16,
        TURN_AROUND = 17,
        SOOT = 18,
    }
}
