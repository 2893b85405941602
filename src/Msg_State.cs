namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 157000, apart from the other message id sets.
    /// </summary>
    public static class Msg_State
    {
        /// <summary>
        /// A stretch flight ended: LSMissileState_Stretch sends it by this name where
        /// LSMissileState_AutoAim.cs:117/303 send the bare 54 in the same code.
        /// </summary>
        public const int MSG_ENTITY_ENDSTATE = 54;
        /// <summary>
        /// A flying missile landed (LSMissileState_Flying): the landing LSTransform sends as
        /// MsgID.MSG_COLLIDE_GROUND.
        /// </summary>
        public const int MSG_ENTITY_ONGROUND = MsgID.MSG_COLLIDE_GROUND;
        /// <summary>
        /// A missile is slowed for a number of frames: LSMissileBehavior.cs:266 sends the bare 72 with the
        /// duration, LSMissileState_Flying registers it by this name.
        /// </summary>
        public const int MSG_MISSILE_STUCK = 72;
    }
}
