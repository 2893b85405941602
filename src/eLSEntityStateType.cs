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
        Fall = (int)LSEntityStateType.Fall,
        MoveControl = (int)LSEntityStateType.MoveControl,
        FreePathMove = (int)LSEntityStateType.FreePathMove,
    }
}
