using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Names the five-element shield gives entity states (LSEntityStateType ids): the daze after
    /// the shield breaks, standing, lying on the ground and attacking on the ground.
    /// </summary>
    public enum eState
    {
        napping = LSEntityStateType.Dizzy,
        standing = LSEntityStateType.Idle,
        ground = LSEntityStateType.Lay,
        attackGround = LSEntityStateType.Attack,
    }
}
