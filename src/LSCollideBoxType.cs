namespace BattleLogic
{
    /// <summary>
    /// 碰撞盒类型。攻击盒是碰撞器（注册后默认关闭，由技能打开）；身体盒是受击盒（collidee，注册后即启用）。
    /// </summary>
    public enum LSCollideBoxType
    {
        /// <summary>攻击盒，碰撞器</summary>
        Attack = 0,
        /// <summary>身体盒（受击盒）</summary>
        Body = 1,
        /// <summary>受击盒，与 Body 相同</summary>
        Collidee = Body,
    }
}
