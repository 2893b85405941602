namespace BattleLogic
{
    /// <summary>
    /// 被动技能类型
    /// </summary>
    public enum PassiveSkillType
    {
        /// <summary>
        /// None is 0 and is the default for an unset field.
        /// </summary>
        None,
        Damage,         //产生伤害
        Buff,           //产生Buff
        Control,        //控制类
        Utility         //有效果类

    }
}
