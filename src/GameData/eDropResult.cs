namespace GameData
{
    /// <summary>
    /// 子弹落地后的结果（MissileParamData.m_emDropRes）。
    /// 0..3 与 eHitResult 同值（子弹状态用 (eDropResult)eHitResult.X 读它们）：
    /// 0 销毁，1 转入下一状态（爆炸/放置），2 弹跳，3 无效果。
    /// </summary>
    public enum eDropResult
    {
        eDropResult_Destroy = 0,
        eDropResult_Placement = 1,
        eDropResult_BounceAndDestroyToAim = 2,
        eDropResult_Nothing = 3,
        NewMissile = 4,
        eDropResult_NothingAndDestroyToAim = 5,
        eDropResult_NothingAndPlayPhysics = 6,
        eDropResult_NothingAndLaunchSearchTargetMissile = 7,
    }
}
