namespace BattleLogic
{
    /// <summary>
    /// 触发类型：用于事件道具的各个触发事件
    /// </summary>
    public enum PassiveTriggerType
    {
        /// <summary>
        /// None is 0, so an unset field has no trigger.
        /// </summary>
        None,           
        DamageTri,      //伤害类触发   
        SkillTri,       //技能攻击类型触发
        StateTri,       //状态类型触发
        TimeTri,        //时间类型触发 
        AttributeTri,   //属性类触发
    }
}
