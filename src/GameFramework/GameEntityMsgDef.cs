namespace GameFramework
{
    /// <summary>
    /// Ids of the messages an entity sends to its own states (a dropped item touching the ground,
    /// a target dying). Numbers from 40000, apart from DgMsgID.
    /// </summary>
    public enum GameEntityMsgDef
    {
        DropItemGround = 40000,
        TargetDie,
    }
}
