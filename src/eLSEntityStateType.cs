using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Short names for the character states most code switches to; each is the LSEntityStateType id
    /// of the same state.
    /// </summary>
    public enum eLSEntityStateType
    {
        Idle = (int)LSEntityStateType.Idle,
        Stand = (int)LSEntityStateType.Stand,
        Move = (int)LSEntityStateType.Move,
        Attack = (int)LSEntityStateType.Attack,
        Roll = (int)LSEntityStateType.Roll,
        /// <summary>
        /// Where Idle sends a character still in the air: the in-air state, which falls to the ground
        /// and stands again (the Fall hit reaction, LSEntityStateType.Fall, needs a hit and goes back to
        /// Idle without one).
        /// </summary>
        Fall = (int)LSEntityStateType.Behavior_InAir,
        MoveControl = (int)LSEntityStateType.MoveControl,
        FreePathMove = (int)LSEntityStateType.FreePathMove,
    }
}
