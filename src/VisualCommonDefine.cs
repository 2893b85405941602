/*
 * Shared battle types: entity kinds, component data kinds for deserialization, log modules and hit
 * kinds, plus small structs for drop items, buff effects and ID/index pairs. The enums use
 * implicit values starting at 0.
 */
namespace BattleLogic
{
    public enum LSEntityType
    {
        InvalidObject = 0,
        Hero,           // 英雄
        Monster,        // 怪物
        BG,             // 背景
        Bullet,         // 子弹
        AdvanceBullet,  // 预知子弹
        Effect,         // 光效
        Prop,           // 凯撒道具
        Burr,           // 场景残骸
        Barrier,        // 障碍物
        Trigger,        // 触发条件（踩地板emitter内含触发条件）完全独立的触发器 走的是Command 类型
        SkillTrigger,   // 技能触发条件 走技能逻辑
        Human,          // 人物（摆饰等）
        NPC,
        Bubbles,
        Portal,
        Event,
        pit,            // 机关
        /// <summary>
        /// Count is 18, one more than pit; new kinds go before Count so it stays last.
        /// </summary>
        Count, //可以新增LSEntityType
    }

    /// <summary>
    /// 初始化实体组件时保存的数据类型，用于反序列化时创建相应的实体实例
    /// </summary>
    public enum ComponentDataType
    {
        LSTransformData = 0,
        LSBehaviorComponentData = 1,
        LSSkillComponentData = 2,
        LSSkillLogicComponent = 3,
        LSSkillAbilityComponent = 4,
        LSConditionActionComponent = 5,
        LSBuffComponent = 6,

        /// <summary>
        /// Count is 7, the number of component data kinds declared before it.
        /// </summary>
        Count, //可以新增LSComponentDataType值，需要在LSFactory中初始化相应的键值对
    }

    public struct DropItemData
    {
        public protocol.DropItem item;
        public LSVector dropPos;
    }

    public struct BuffEffects
    {
        public int attrId;
        public string[] parms;
    }

    public enum GameLogModule
    {
        /// <summary>
        /// Log modules are numbered from normal at 0 up to predict_state at 13.
        /// </summary>
        normal = 0, //最小只开一条
        lockstep,
        lockstep_main,
        lockstep_predict,
        lockstep_rollback,
        lockstep_predict_visual,
        lockstep_temp,
        frame_key_data,
        frame_md5,
        csframe,
        lagRecord,
        editor,//编辑器模式下打的Log。
        main_state,
        predict_state,
    };

    public enum HitType
    {
        ReduceDamage = 0, //减伤
        Critical, //暴击
        Normal, //普通
    }

    //表示一个ID对应的skillIndex
    public struct IDAndIndex
    {
        /// <summary>
        /// Pairs an ID with its skill index.
        /// </summary>
        public int nID;
        public int nIndex;
    }
}
