/*
 * Shared battle definitions: enums for target search, state checks, animation and skill states,
 * entity attach points, copy types and end conditions, plus the BeHitInfo snapshot struct and two
 * callback delegates. Most enums take implicit values in declaration order, so inserting a member
 * shifts every later value. Some enums are explicit or flag-style, and a few give two names to one
 * value. Where a trailing Count member exists, it equals the number of members before it.
 */
using GameData;
using protocol;

///内容: 公用定义
namespace BattleLogic
{
    //搜索目标类型
    public enum SearchTargetType
    {
        /// <summary>
        /// Values are powers of two and combine as flags; ST_HeroMaster, 6, is ST_Hero (2) |
        /// ST_Master (4), ST_Enemy | ST_Hero is 34, and ST_Anyone, 0, sets no bit.
        /// </summary>
        ST_Anyone = 0,   //搜索任意对象
        ST_Object = 1,   //搜索非英雄对象
        ST_Hero = 2,     //搜索英雄，排除召唤师，不可博弈对象
        ST_Master = 4,   //搜索召唤师，排除不可博弈对象
        ST_Gamble = 8,   //搜索可博弈对象，非召唤师，非英雄
        ST_HeroMaster = 6, //搜索英雄和召唤师
        ST_Allies = 16,  //搜索同阵营
        ST_Enemy = 32,   //搜索敌人
        ST_JoinFight = 64,//搜索参与战斗目标--必须在战斗中，并且对阵双方都活着
        ST_Watch = 128,  //围观-怪物实体
    }

    //状态切换条件失败原因
    public enum StateCheckResult
    {
        /// <summary>
        /// Only Success is explicit; the failure reasons take 1 to 11 in declaration order, ending
        /// with FlyFail at 11.
        /// </summary>
        Success = 0,    //成功转入
        AnytimeFail,    //发起方临时状态禁止
        HPFail,         //血量检测失败
        CrackFail,      //架势检测失败
        AngerFail,      //怒气检测失败
        JumpFail,       //跳跃状态失败
        CommanderFail,  //召唤师检测未通过
        StateFail,      //当前状态需求不匹配 
        DelayFail,      //延时失败
        AIFail,         //AI检测失败
        HeroTypeFail,   //英雄类型检测失败
        FlyFail,       //滞空失败
    }

    //播放动画状态
    public enum PlayAnimationState
    {
        Success = 0,
        Fail,
        Rebirth,
        OutOfRange, //超出索引
    }

    //技能结束状态
    public enum SkillInterruptState
    {
        Interrupt = 0,	//技能被打断
        NormalEnd,		//技能正常结束
    }

    /// <summary>
    /// 相机点镜头
    /// </summary>
    public enum CustumType
    {
        /// <summary>
        /// CT_1 to CT_6 take the values 0 to 5.
        /// </summary>
        CT_1 = 0,
        CT_2,
        CT_3,
        CT_4,
        CT_5,
        CT_6,
    }

    //属性变化的来源
    public enum AttrReason
    {
        basis = 0, //实体基础，也就是英雄身上的天赋
        buff,  //buff增加的，也就是直接的加buff
        godweapon, //神器增加的,这种走的大buff
        buffEff,  //buff效果加成的属性，无Buffer 继承的Buff，势能Buff，隐藏Buff，条件消失Buff Buff效果触发增加的属性
        skillExtend, //技能扩展加成的属性
        conndition_action, //条件触发加成属性
    }

    /// <summary>
    /// 移动类型
    /// </summary>
    public enum PaceType
    {
        /// <summary>
        /// Distinct from the global PaceType, which has the same three members; the two types do
        /// not convert to each other implicitly.
        /// </summary>
        Run,
        Walk,
        Undefined,
    }

    /// <summary>
    /// 战士状态类型
    /// </summary>
    public enum SoldierAniType
    {
        /// <summary>
        /// Values are implicit, so SoldierAniType_Attack_3 is 8 and SoldierAniType_PowerIdle_Left
        /// is 9; inserting a member shifts every later one.
        /// </summary>
        SoldierAniType_Default,
        SoldierAniType_Idle,
        SoldierAniType_Run,
        SoldierAniType_Inspire,
        SoldierAniType_PowerIdle,
        SoldierAniType_Hurt,
        SoldierAniType_Attack_1,
        SoldierAniType_Attack_2,
        SoldierAniType_Attack_3,
        //战力分支
        SoldierAniType_PowerIdle_Left,
        SoldierAniType_PowerIdle_Right,
        SoldierAniType_Run_Left,
        SoldierAniType_Run_Right,
        SoldierAniType_Running,
        SoldierAniType_Dead,
        SoldierAniType_Rebirth,
        SoldierAniType_Jump,
        SoldierAniType_Front_Jump,
        SoldierAniType_Idle_Other,
        SoldierAniType_Attack_Idle,
        SoldierAniType_Taunt,
        SoldierAniType_Victory,
        SoldierAniType_Shoot,
        SoldierAniType_Defend,
        SoldierAniType_Blink,
        SoldierAniType_SoarIdle,
        SoldierAniType_SoarStart,
        SoldierAniType_SoarUp,
        SoldierAniType_SoarDown,
        SoldierAniType_WatchKss,
        SoldierAniType_Check,
        SoldierAniType_Yawn,
        SoldierAniType_HangOn,
        SoldierAniType_Fly,
        SoldierAniType_Pending
    }

    //播放技能视频类型
    public enum SkillVideoType
    {
        /// <summary>
        /// Starts at 1, so beAttak is 2, buff is 3 and others is 4, with no member for 0.
        /// </summary>
        Attack = 1,         //攻击
        beAttak,            //受击
        buff,               //buff
        others              //其他
    }

    //特殊处理表现的类型（非基本技能，装备举例）
    public enum SpecShowType
    {
        normal = 0,
        dragonThunder,      //龙腾惩戒
    }

    /// <summary>
    /// NPC 类型
    /// </summary>
    public enum NpcType
    {
        /// <summary>
        /// None is 0 and the named kinds continue from npcLife at 1 up to sleepingBeauty at 7.
        /// </summary>
        None,
        npcLife = 1,//npc上下关动画生命
        npcShuaState = 2,//场景所在位置状态  
        npcLuanDou,//乱斗恢复npc
        npcZhiYouZhe,//至尤哲的种子
        npcAction,  //拉特的顶锅盖动作
        monster, //配置阻挡的怪物（一般要求静置不动）
        sleepingBeauty, //睡美人
    }

    // 位置偏移点类型
    public enum PointType
    {
        /// <summary>
        /// Values are implicit: Point_Effect1 to Point_Effect5 are 8 to 12, and Point_Effect6 and
        /// Point_Effect7 are 14 and 15.
        /// </summary>
        Point_Default,
        Point_Head,
        Point_Body1,
        Point_Body2,
        Point_Foot,
        Point_ShotPos,
        Point_Weapon,
        Point_Info,
        Point_Effect1,
        Point_Effect2,
        Point_Effect3,
        Point_Effect4,
        Point_Effect5,
        /// <summary>
        /// Point_CampArrow takes 13 and sits between Point_Effect5 and Point_Effect6, so the effect
        /// points are not one contiguous range.
        /// </summary>
        Point_CampArrow,
        Point_Effect6,
        Point_Effect7, //英雄选取特效
        POINT_LOCKPOS, //buff风的抓取点
        POINT_STALL,//神翼或天使的技能（冲刺）是仿内置的，这个点是存储主对象原始位置的
        POINT_WHOLEBODY_1,       // 模型大小点1（肩膀左）
        POINT_WHOLEBODY_2,       // 模型大小点2（膝盖左）
        POINT_WHOLEBODY_3,       // 模型大小点3（肩膀右）
        POINT_WHOLEBODY_4,       // 模型大小点4（膝盖右）
    }

    /// <summary>
    /// 怪物行为树参数配置
    /// </summary>
    public enum ParamType
    {
        eType_Seconds,  //持续时间
        eType_Time,     //固定值
        eType_Distance, //固定值
        eType_Obstacle, //固定值
    }

    /// <summary>
    /// Lists the same four kinds as the int, float, string and Vec2 fields of ParamData.
    /// </summary>
    public enum ParamDataType
    {
        eType_Int,
        eType_Float,
        eType_Str,
        eType_Vec,
    }

    public enum SkillState
    {
        /// <summary>
        /// Explicit values 0 to 5, so the numbers stay fixed if members are reordered.
        /// </summary>
        Start = 0,
        Update = 1,
        Gap = 2,
        End = 3,
        Exit = 4,
        SlowDown = 5,
    }

    //资源加载方式
    public enum LoadUseType
    {
        /// <summary>
        /// Explicit values 0 to 3.
        /// </summary>
        Static = 0,    //默认使用静态加载
        Extra = 1,     //动态加载（放在extraLoad前）
        Dynamic = 2,   //动态加载（放在extraLoad后）
        ExchangeSkin = 3, //动态加载（换皮功能使用守卫，进入战场前加载）
    }

    //技能特效位置误差类型
    public enum SkillPosType
    {
        /// <summary>
        /// SPos_Min and SPos_Around share the value 1.
        /// </summary>
        SPos_Min = 1,

        //堵点擦边
        SPos_Around = 1,
        //穿过障碍
        SPos_Thought = 2,
        //重叠部分擦边
        SPos_Overlap = 3,

        /// <summary>
        /// SPos_Max is one past the last real value 3, so a loop from SPos_Min while below SPos_Max
        /// visits 1, 2 and 3.
        /// </summary>
        SPos_Max = 4
    }

    //AI移动类型
    public enum MoveType
    {
        Approach,       //接近
        Closing,        //靠拢
        Move,           //移动
    }

    // 攻击速度 已 modeldata 模型走动速度为基础 计算
    public enum MobAIMoveSpeed
    {
        MSelf = 55,      // 自身无空 走动速度
        Run = 25,       // 快速奔跑类型的模型
        Walk = 15,      // 常规走动类型的模型
        Slowly = 10,    // 爬行挪动类型的模型
    }

    /// <summary>
    /// 部件上状态查找优先级
    /// </summary>
    public enum PartStateType
    {
        AllState = 0,
        Part1State,
        Part2State,
        Part3State,
        Part4State
    }

    /// <summary>
    /// 怪物(道具)的伤害计算方式
    /// </summary>
    public enum PropDamageCountType
    {
        /// <summary>
        /// There is no member for 0, so default(PropDamageCountType) is not a named value.
        /// </summary>
        ePVM_PVE_Count = 1,
        ePVM_PVP_Count = 2,
    }

    /// <summary>
    /// 自动寻路类型
    /// </summary>
    public enum FindPathResult
    {
        /// <summary>
        /// 寻路成功
        /// </summary>
        Success,
        /// <summary>
        /// 寻路被打断失败
        /// </summary>
        Break,
        /// <summary>
        /// 无法到达目的坐标
        /// </summary>
        UnReachable,
        /// <summary>
        /// 找不到寻路路径
        /// </summary>
        NoWay,
        /// <summary>
        /// Another name callers use for Success.
        /// </summary>
        SUCCESS = Success,
    }

    /// <summary>
    /// 游戏事件
    /// </summary>
    public enum GameEventType
    {
        None,
        BrokenComplete,
        PitActive
    }

    /// <summary>
    /// 坑的激活类型
    /// </summary>
    public enum EPitActiveType
    {
        None,
        EnterArea,
        BeAttack
    }

    /// <summary>
    /// 本平台的大英雄
    /// </summary>
    public enum EHero
    {
        /// <summary>
        /// none is -1, so the named heroes run from 0 (guanyu) to 5 (zhangfei).
        /// </summary>
        none = -1,
        guanyu,
        zhugeliang,
        zhaoyun,
        huangyun,
        zhangjiao,
        zhangfei
    }

    public enum AnimProcessNodeTriggerEnum
    {
        None,
        Time, //时间到了
        NodeFinish,//某个对应节点播完了
    }

    public enum AnimProcessNodeTypeEnum
    {
        None,
        Vehicle,//载具
        Scene,//场景
        Scenario,//剧情
        Point,//位置（节点数量上统计，并不会额外占一个定数）
        DelayTime, // 延时
    }

    public enum AnimProcessNodeState
    {
        Node,
        Start,
        Runing,
        End,
    }

    public enum FFGameOverType
    {
        Time,
        Dead
    }

    /// <summary>
    /// Members come in HIGHER/LOWER pairs, HIGHER even and LOWER odd; HP_LOWER is 1 and RAGE_HIGHER
    /// is 4, with NONE at -1.
    /// </summary>
    internal enum AttrTypeTrigger
    {
        NONE = -1,
        HP_HIGHER = 0,
        HP_LOWER = 1,
        MP_HIGHER = 2,
        MP_LOWER = 3,
        RAGE_HIGHER = 4,
        RAGE_LOWER = 5,
    }

    [DeepCopy.Snapshot]
    public struct BeHitInfo
    {
        public long nAttackerId;
        public int nTemplateId;
        public int nTypeId;
        public int nNum;
    }

    public enum ComboState
    {
        Hidden,
        Arrive,
        EatUp,
    }

    /// <summary>
    /// None is declared last with value 9, so the default value of this enum is Ping, not None.
    /// </summary>
    public enum ConfictReason
    {
        Ping,
        BeHit,
        Attack,
        Protect,
        God,
        Steady,
        Transform,
        Model,
        EntityState,
        None,
    }

    /// <summary>
    /// Explicit values 1 to 43 with no member for 0.
    /// </summary>
    public enum CopyAndSceneType
    {
        pvm = 1,
        newbie = 2,
        pvr = 3,
        pvp = 4,
        team_normal = 5,
        team_elimit = 6,
        team_nightmare = 7,
        offlinepk = 8,
        kof = 9,
        promotion = 10,
        prelim = 11,
        challenge_gold = 12,
        challenge_exp = 13,
        challenge_runninghero = 14,
        challenge_stone = 15,
        challenge_contest = 16,
        team_guild = 17,
        team_mythic = 18,
        team_mythic_elimit = 19,
        challenge_delegateTask = 20,
        team_classic = 21,
        challenge_wudou = 22,
        moba = 23,
        tsports = 24,
        stand_alone = 25,
        challenge_tower = 26,
        fiveTrial = 27,
        guildChallenge = 28,
        challenge_gold_protectMonk = 29,
        practice = 30,
        free_fight = 31,
        abyss = 32,
        free_fight_2v2 = 33,
        boss_war = 34,
        heroes_war = 35,
        unknown_region = 36,
        daily_runninghero = 37,
        comboDamage = 38,
        sundryCopy = 39,
        trainHurt = 40,
        member_kongenvoy = 41,
        rogue = 42,
        ray_trace = 43,
    }

    public enum CopyExtraConditonType
    {
        killAllTargetMonsters = 1,
        Timeout = 2,
        AllPlayerDead = 3,
        Camp = 4,
        KillTargetMonsterNum = 5,
        KillMonsterNum = 6,
        GetItemNum = 7,
        BuffLayerNum = 8,
        BeHitNum = 9,
        TargetEntityDead = 10,
        // Other names the moba conditions use: the target monsters' death, and the camp prefix
        // ("4;camp;type;…") of an entry that applies to one camp only.
        TargetMonster = killAllTargetMonsters,
        /// <summary>
        /// Because two names share the values 1 and 4, ToString on those values is not guaranteed
        /// to return a particular one of the two names.
        /// </summary>
        TargetDead = Camp,
    }

    /// <summary>
    /// Callback that receives one frame's FrameStateInfo.
    /// </summary>
    public delegate void Delegate_KeyFrameState(FrameStateInfo frameState);

    /// <summary>
    /// Callback that receives the integer guid of a game.
    /// </summary>
    public delegate void Delegate_VerifyFinish(int game_guid);

    public enum FresnelAndOutlineLayer
    {
        God,
        Steady,
        SteadyShiled,
        Explore,
        BeAttack,
        /// <summary>
        /// Count is 5, the number of layers declared before it.
        /// </summary>
        Count,
    }

    internal enum LSBuffShowType
    {
        None,
        Icon,
        UpSlider,
        UpIcon,
    }
}
