namespace BattleLogic
{
    /// <summary>
    /// Bounds of the animation speed-factor keys of LSModel (ModifyAnimSpeed/ClearAnimSpeed): every
    /// key in use is below MAX.
    /// </summary>
    public enum eAnimateLayer
    {
        MAX = 16,
    }
}
