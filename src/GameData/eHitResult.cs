namespace GameData
{
    /// <summary>
    /// 子弹命中后的结果（MissileParamData.m_emHitRes）。
    /// 调用方按三套名字读同一字段，同值的名字是同一种结果：
    /// 0 销毁（Not / Destory / eHitResult_Destroy），1 转入下一状态（Bomb / DestoryTo / eHitResult_Idle），
    /// 2 反弹（Bounce / Rebound / eHitResult_Bounce），3 穿透无效果（Penetrate / Pass / eHitResult_Nothing）。
    /// </summary>
    public enum eHitResult
    {
        Not = 0,
        Bomb = 1,
        Bounce = 2,
        Penetrate = 3,

        Destory = Not,
        DestoryTo = Bomb,
        Rebound = Bounce,
        Pass = Penetrate,

        eHitResult_Destroy = Not,
        eHitResult_Idle = Bomb,
        eHitResult_Bounce = Bounce,
        eHitResult_Nothing = Penetrate,
        eHitResult_DestroyToAim = 4,
    }
}
