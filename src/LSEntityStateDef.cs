namespace BattleLogic
{
    /// <summary>
    /// Names dropped items and pose actings use for their states; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum LSEntityStateDef
    {
        Locomotion_stand = (int)GameData.LSEntityStateType.Idle,
        DropedItemLying = (int)GameData.LSEntityStateType.DropEntityWait,
        DropedItemMoveToPlayer = (int)GameData.LSEntityStateType.DropEntityMove,
        DropedItemUpspring = (int)GameData.LSEntityStateType.DropEntityFall,
        DropedItemDistroy = (int)GameData.LSEntityStateType.DropEntityEnd,
    }
}
