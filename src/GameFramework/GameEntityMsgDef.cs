namespace GameFramework
{
    /// <summary>
    /// Ids of the messages an entity sends to its own states (a dropped item touching the ground,
    /// a target dying). Numbers from 40000, apart from DgMsgID; touching the ground is the
    /// MSG_COLLIDE_GROUND that the transform sends on landing.
    /// </summary>
    public enum GameEntityMsgDef
    {
        DropItemGround = BattleLogic.MsgID.MSG_COLLIDE_GROUND,
        TargetDie = 40001,
    }
}
