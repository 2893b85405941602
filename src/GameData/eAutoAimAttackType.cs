namespace GameData
{
    /// <summary>
    /// 自动瞄准子弹的攻击方式。
    /// </summary>
    public enum eAutoAimAttackType
    {
        Default = 0,
        Cut,
    }
}
