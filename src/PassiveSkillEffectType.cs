using System;

namespace BattleLogic
{
    /// <summary>
    /// 被动技能的效果类型（用于属性计算方式）
    /// </summary>
    public enum PassiveSkillEffectType
    {
        /// <summary>
        /// None is 0, so an unset field means no effect.
        /// </summary>
        None,   //无效果    
        Missile,
        Buff,
        Attribute,  
        SkillEffect,    //技能效果
    }
}
