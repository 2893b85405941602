namespace BattleLogic
{
    /// <summary>
    /// Names hit reactions use for their brothers; each is the LSEntityStateType id of the same state. A reaction that has played out waits in idle.
    /// </summary>
    public enum EntityStateDefine
    {
        Wait = (int)GameData.LSEntityStateType.Idle,
        BeDizzy = (int)GameData.LSEntityStateType.BeDizzy,
        ParryFreeNotHit = (int)GameData.LSEntityStateType.ParrySuc,
    }
}
