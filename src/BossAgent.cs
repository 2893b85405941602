/*
 * Boss AI helpers that a behaviac behavior tree calls through public methods. SetParent loads the
 * tuning for the entity's PVEAIKind into _aiParam once, turning table milliseconds into frames and
 * scaling table distances by ten, and most helpers then read their ranges and odds from it.
 * Targeting either picks the nearest aimable broken item or sets curTarget directly. ChooseSkill
 * filters the entity's skills and picks one. The position helpers turn curTarget's position and a
 * skill's range into a destination on the ground grid. Every random roll in this file comes from
 * EntityWorld.GameRandom.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BattleLogic;

public partial class BossAgent : EntityAgent
{
    /// <summary>
    /// Tuning defaults, kept when the table has no row for the entity's kind; GetAIParam overwrites
    /// each field it reads with table values converted to the same units. Time fields count frames,
    /// as their FRAME_RATE multiples show.
    /// </summary>
    public class AIParam
    {
        public int _RestStandTime = 1 * libLockstep.Config.FRAME_RATE;
        public int _RestStandTimeRange = 2 * libLockstep.Config.FRAME_RATE;
        public int _WanderDistanceRange = 30 * 1000;
        public int _StandTime = libLockstep.Config.FRAME_RATE / 2;
        public int _StandTimeRange = (int)(1f * libLockstep.Config.FRAME_RATE);
        public int _ApproachTimeOut = 5 * libLockstep.Config.FRAME_RATE;
        public int _PrimeTimeOut = 5 * libLockstep.Config.FRAME_RATE;
        public int _TargetLastAttackerTime = 4 * libLockstep.Config.FRAME_RATE;
        public int _ApproachDist = 20 * 1000;
        public int _ApproachDistMax = 40 * 1000;
        public int _ApproachOffset = 0;
        public int _ApproachOffsetMax = 15 * 1000;
        public int _OppoAttackProb = 20;
        public int _NeedRunDistance = 50 * 1000;
        public int _PrimeAttackCheckCycle = 15 * 1000;
        public int _BeHitCounterProb = 20;
        public int _OppoAttackCheckStartDelay = 0;
        public int _OppoAttackCheckCycle = 0;
        public int _NeedFollowDistance = 40 * 1000;
        /// <summary>
        /// Bounds for the per-skill hit limit rolled by RandomSkillMaxHitCounts;
        /// ResetSkillMaxHitCounts uses the minimum alone.
        /// </summary>
        public int _AttackNumMin = 1;
        public int _AttackNumMax = 1;
        public int _StandProp = 60;
        public int _ProvokeProp = 20;
        /// <summary>
        /// Odds out of 100: IdleRestAttackTarget re-picks its target when a roll from Range(0, 100)
        /// is below this value, so 0 turns that off.
        /// </summary>
        public int _StandSelectTargetProb = 0;
        public int _ProvokeDis = 20 * 1000;
        public int _ApproachMinTime = 2 * libLockstep.Config.FRAME_RATE;
        public int _ApproachMaxTime = 5 * libLockstep.Config.FRAME_RATE;
        public int _UseComboProb = 100;
        public int _PkTargetgroundRunawayProb = 1;
        public int _UseFleeSkillWhileBeHitDuration = 5 * libLockstep.Config.FRAME_RATE;
        /// <summary>
        /// Percent of a skill's maximum range. Both ratios must be non-zero for
        /// GetSkillAttackBestRange to roll a best distance; otherwise it takes the midpoint of the
        /// range.
        /// </summary>
        public int _MinBestAttackDisRatio = 0;
        public int _MaxBestAttackDisRatio = 0;
    }

    private int ai_stage = 0; //	#行为阶段

    private bool bStateChange = false; //	行为阶段有变化
    private int CurAttackNum = 0; //	当前已发动了多少次攻击
    private Vec2 EscapePos;

    private int FireNum = 0;
    private GuessResult guessBox = GuessResult.Invalid;
    private int HpPercent = 0;

    public int m_NormalAttackID;
    public int m_OppoSkillID;
    public int m_PrimeSkillID;
    private string OppoSkill = "";
    private string PrimeSkill = ""; //主动技能名ID
    private int priorityTarget = 0; //	优先打击的对象

    private Vec2 SkillPos; //	动态坐标
    private int SkillWaitTime = 0; //	发动主动技能的启动时间
    private int Target = 0; //	动态坐标
    private Vec2 WanderPos;
    public bool attackSuccess = false;
    public bool needListenAttack = false;
    public int useSkillIndex = 0; 			//对于连续技能，用来记录上一个使用的技能索引
    public int changeSkillFoward = 0;
    public int curKeepChangeSkillFrame = 0;
    public bool _isOpportunityStrikeLocked;
    /// <summary>
    /// Created in SetParent with REGISTERTARGET_INTERVALTIME. SleepUpdate ticks it and resets it
    /// after each firing, so SleepUpdate must not run before SetParent.
    /// </summary>
    protected GameData.LSCounter RegisterTargetCounter;

    /// <summary>
    /// Scratch list for ChooseSkill. It is cleared at the start of every call and then filled with
    /// the ids that qualify; the capacity of 15 only presizes it.
    /// </summary>
    private List<uint> CoundUseSkillList = new List<uint>(15);

    public int curWanderKeepFrame = 0;
    public int curWaitFrame = 0;
    public int curEscapeKeepFrame = 0;
    public int curEscapeWaitFrame = 0;
    public int curApproachKeepFrame = 0;
    public int curApproachWaitFrame = 0;

    /// <summary>
    /// Copied from _aiParam at each GetSkillAttackBestRange call, so the table values replace
    /// anything set here before that call.
    /// </summary>
    public int _minBestAttackDisRatio = 0;
    public int _maxBestAttackDisRatio = 0;

    /// <summary>
    /// One flag per candidate cell in GetBrokenAttackPosition, in the order they are tried. A set
    /// flag skips its candidate on later calls, so each successful call moves the next call on to
    /// the next candidate.
    /// </summary>
    private bool m_bFindWay1 = false;
    private bool m_bFindWay2 = false;
    private bool m_bFindWay3 = false;
    private bool m_bFindWay4 = false;

    /// <summary>
    /// Null until GetAIParam runs, and it stays null when the AI parameter table is absent. Once it
    /// is set, GetAIParam returns early and leaves it as it is.
    /// </summary>
    public AIParam _aiParam = null;

    #region 设值器和取值器

    /// <summary>
    /// Binding sets for the reflection helpers. INSTANCE_BINDING is the set CheckSkillConfigIsRight
    /// uses to read the director's non-public instance fields.
    /// </summary>
    public const BindingFlags FULL_BINDING = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public const BindingFlags INSTANCE_BINDING = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    #region AI

    /// <summary>
    /// Each get/set pair below only stores or returns its private field, so the tree can reach the
    /// field through methods; _get_HpPercent is the one exception.
    /// </summary>
    public void _set_ai_stage(int value)
    {
        ai_stage = value;
    }

    public int _get_ai_stage()
    {
        return ai_stage;
    }

    public void _set_bStateChange(bool value)
    {
        bStateChange = value;
    }

    public bool _get_bStateChange()
    {
        return bStateChange;
    }

    public void _set_CurAttackNum(int value)
    {
        CurAttackNum = value;
    }

    public int _get_CurAttackNum()
    {
        return CurAttackNum;
    }

    public void _set_EscapePos(Vec2 value)
    {
        EscapePos = value;
    }

    public Vec2 _get_EscapePos()
    {
        return EscapePos;
    }

    public void _set_FireNum(int value)
    {
        FireNum = value;
    }

    public int _get_FireNum()
    {
        return FireNum;
    }

    public void _set_guessBox(GuessResult value)
    {
        guessBox = value;
    }

    public GuessResult _get_guessBox()
    {
        return guessBox;
    }

    public void _set_HpPercent(int value)
    {
        HpPercent = value;
    }

    /// <summary>
    /// The boss's HP now, in percent of its maximum (a tree reads it as HpPercent).
    /// </summary>
    public int _get_HpPercent()
    {
        // The value is recomputed on every read when the attribute and a positive max HP exist,
        // and the result is truncated: 350 of 1000 HP gives 35. Otherwise the last computed or set
        // value is returned.
        if (curEntity != null && curEntity.Attribute != null && curEntity.Attribute.GetMaxHP() > 0)
            HpPercent = (int)(curEntity.Attribute.GetHp() * 100 / curEntity.Attribute.GetMaxHP());
        return HpPercent;
    }

    public void _set_OppoSkill(string value)
    {
        OppoSkill = value;
    }

    public string _get_OppoSkill()
    {
        return OppoSkill;
    }

    public void _set_PrimeSkill(string value)
    {
        PrimeSkill = value;
    }

    public string _get_PrimeSkill()
    {
        return PrimeSkill;
    }

    public void _set_priorityTarget(int value)
    {
        priorityTarget = value;
    }

    public int _get_priorityTarget()
    {
        return priorityTarget;
    }

    public void _set_SkillPos(Vec2 value)
    {
        SkillPos = value;
    }

    public Vec2 _get_SkillPos()
    {
        return SkillPos;
    }

    public void _set_SkillWaitTime(int value)
    {
        SkillWaitTime = value;
    }

    public int _get_SkillWaitTime()
    {
        return SkillWaitTime;
    }

    public void _set_Target(int value)
    {
        Target = value;
    }

    public int _get_Target()
    {
        return Target;
    }

    public void _set_WanderPos(Vec2 value)
    {
        WanderPos = value;
    }

    public Vec2 _get_WanderPos()
    {
        return WanderPos;
    }

    #endregion AI

    #endregion 设值器和取值器

    /// <summary>
    /// Makes the nearest usable broken item curTarget and returns true. It returns false when the
    /// Brokens list is empty or no item passes IsTargetInvaild. Items are sorted by distance from
    /// curEntity first, so the first item that passes is also the closest.
    /// </summary>
    public bool RegisterClosestBrokenItem()
    {
        List<LSEntity> brokens = curEntity.EntityWorld.EntityCollection.Brokens;
        List<KeyValuePair<int, LSEntity>> list = new List<KeyValuePair<int, LSEntity>>();
        foreach (LSEntity item in brokens)
        {
            // The distance is cut to int for the sort key, so distances that truncate to the same
            // value tie and fall through to the BuddyID and TemplateID tie-breaks.
            int num = (int)LSVector.Magnitude(item.Transform.Pos - curEntity.Transform.Pos);
            KeyValuePair<int, LSEntity> item2 = new KeyValuePair<int, LSEntity>(num, item);
            list.Add(item2);
        }

        list.Sort(SortTargetList);
        foreach (KeyValuePair<int, LSEntity> item3 in list)
        {
            // IsTargetInvaild returns true for an item that is alive, aimable and inside the
            // ground bounds, so the first true result is taken.
            if (IsTargetInvaild(item3.Value))
            {
                curTarget = item3.Value;
                SetTargetAndReport(curTarget, 0, true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the entity is alive, can be aimed at, and has an x/z position inside
    /// the ground bounds according to PointInBoundH; the height that call reports is discarded.
    /// </summary>
    public bool IsTargetInvaild(LSEntity Target)
    {
        if (!Target.Attribute.IsAlive)
        {
            return false;
        }

        if (!Target.Attribute.IsCanbeAimed())
        {
            return false;
        }

        long num = 0L;
        return curGame.GroundPickManager.PointInBoundH(Target.Transform.Pos.x, Target.Transform.Pos.z, ref num);
    }

    void SetTargetAndReport(LSEntity target, int fLockTime = 0, bool bFromSelf = false)
    {
        SetTarget(target, fLockTime);
    }

    /// <summary>
    /// Stores the target and returns true, or clears curTarget and returns false when the target is
    /// null.
    /// </summary>
    public bool SetTarget(LSEntity target, int fLockTime)
    {
        if (target != null)
        {
            curTarget = target;
            return true;
        }
        else
        {
            curTarget = null;
            return false;
        }
    }

    /// <summary>
    /// Comparator for the distance list: ascending by distance, then by BuddyID, then by
    /// TemplateID, returning 0 only when all three match. List.Sort is not stable, so these
    /// tie-breaks are what give items at equal distance a fixed order.
    /// </summary>
    private int SortTargetList(KeyValuePair<int, LSEntity> target0, KeyValuePair<int, LSEntity> target1)
    {
        if (target0.Key < target1.Key)
            return -1;
        else if (target0.Key > target1.Key)
            return 1;
        if (target0.Value.BuddyID < target1.Value.BuddyID)
            return -1;
        else if (target0.Value.BuddyID > target1.Value.BuddyID)
            return 1;
        if (target0.Value.TemplateID < target1.Value.TemplateID)
            return -1;
        else if (target0.Value.TemplateID > target1.Value.TemplateID)
            return 1;
        return 0;
    }

    /// <summary>
    /// Sets attackSuccess only while needListenAttack is on and the reported attacker is this
    /// boss's own entity. This method never clears the flag, so the caller resets it before
    /// listening again.
    /// </summary>
    public void OnAttackSuc(LSEntity attack)
    {
        if (!needListenAttack)
            return;

        if (attack == curEntity)
            attackSuccess = true;
    }

    public void RandomSkillMaxHitCounts()
    {
        // Rolls the per-skill hit limit from GameRandom between the table's attack-number bounds,
        // whereas ResetSkillMaxHitCounts pins it to the minimum.
        m_nMaxSkillHitCount = curEntity.EntityWorld.GameRandom.Range(_aiParam._AttackNumMin, _aiParam._AttackNumMax);
    }

    public void ResetSkillMaxHitCounts()
    {
        m_nMaxSkillHitCount = _aiParam._AttackNumMin;
    }

    /// <summary>
    /// Caches the entity's normal skill id in m_NormalAttackID. When the entity has no LsSkill it
    /// returns false and keeps the old id.
    /// </summary>
    public bool PrepareNormalAttack()
    {
        if (curEntity.LsSkill != null)
        {
            m_NormalAttackID = curEntity.LsSkill.GetNormalSkill();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the skill's level-1 template and returns true only when CanShotTarget finds curTarget
    /// within its min/max X and Y range. A skill id with no template gives false.
    /// </summary>
    public bool CanSkillShot(int kSkillID)
    {
        GameData.SkillTemplateData skillData = GameData.DataLayer.Instance.skillTplata;
        GameData.XplSkillTemplateNew.StructSkillTemplateNew pkSkillTpl = null;
        if (skillData.GetSkillData(kSkillID, 1, ref pkSkillTpl))
        {
            if (CanShotTarget(pkSkillTpl.m_nRangeMinX, pkSkillTpl.m_nRangeMaxX, pkSkillTpl.m_nRangeMinY, pkSkillTpl.m_nRangeMaxY, curTarget))
            {
                return true;
            }
        }

        return false;
    }

    public void CheckSkillConfigIsRight()
    {
        if (curEntity == null)
            return;

        // The director's action lists are non-public fields, so they are read by name through
        // reflection with INSTANCE_BINDING. Prime and oppo skill ids go into one list, and each id
        // is then looked up in the entity's skill list.
        List<GameData.BehaviorActionData> priveList = GetValue(typeof(LSBehaviorDirector), "_primeActionData", curEntity.Director, INSTANCE_BINDING) as List<GameData.BehaviorActionData>;
        List<GameData.BehaviorActionData> oppoList = GetValue(typeof(LSBehaviorDirector), "_oppoActionData", curEntity.Director, INSTANCE_BINDING) as List<GameData.BehaviorActionData>;
        List<int> lastSkillIds = new List<int>();
        foreach (GameData.BehaviorActionData current in priveList)
        {
            lastSkillIds.Add(current.skillid);
        }

        foreach (GameData.BehaviorActionData current in oppoList)
        {
            lastSkillIds.Add(current.skillid);
        }

        foreach (int skillid in lastSkillIds)
        {
            if (curEntity.LsSkill != null)
            {
                if (!curEntity.LsSkill.GetSkillList().Contains(skillid))
                {
                }
            }
        }
    }

    /// <summary>
    /// Collects the qualifying skill ids and returns one picked with GameRandom. It returns
    /// SKL_INVALID when the entity has no LsSkill or no skill qualifies. With bAttackImm set, a
    /// skill qualifies only if curTarget is within its range right now; without it, any skill with
    /// a level above zero qualifies.
    /// </summary>
    public int ChooseSkill(bool bAttackImm, GameData.BehaviorActionType type = GameData.BehaviorActionType.Normal)
    {
        int chooseID = GameData.GlobleDefine.SKL_INVALID;
        CoundUseSkillList.Clear();
        if (curEntity.LsSkill == null)
            return chooseID;

        // Skills come from the director's actions of the requested type. The entity's full skill
        // list stands in only when the director returns null.
        List<int> skillList = curEntity.Director.GetActionsSkillListByType(type);
        if (skillList == null)
            skillList = curEntity.LsSkill.GetSkillList();

        int skillCount = skillList.Count;
        for (int i = 0; i < skillCount; i++)
        {
            LSBaseSkill kSkill = curEntity.LsSkill.GetSkill(skillList[i]);
            // An id with no skill object goes through two fallbacks. A template of kind
            // ALWAYSNORMAL maps the id to the entity's normal skill. If the skill is still
            // missing, the talent's changeSkillDic may map the id to a replacement skill.
            if (kSkill == null)
            {
                GameData.XplSkillTemplateNew.StructSkillTemplateNew pkSkillTpl = null;
                GameData.SkillTemplateData skillData = GameData.DataLayer.Instance.skillTplata;
                if (skillData.GetSkillData(skillList[i], 1, ref pkSkillTpl))
                {
                    if (pkSkillTpl.m_emType == GameData.eSkillKind.E_SKILL_TYPE_ALWAYSNORMAL)
                        kSkill = curEntity.LsSkill.GetSkill(curEntity.LsSkill.GetNormalSkill());
                }
            }
            if (kSkill == null && curEntity.Talen != null)
            {
                if (curEntity.Talen.changeSkillDic.ContainsKey(skillList[i]))
                {
                    kSkill = curEntity.LsSkill.GetSkill(curEntity.Talen.changeSkillDic[skillList[i]]);
                }
            }
            //技能为空  或者技能类型为 
            if (kSkill == null || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_ALWAYSNORMAL
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_DEF
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_FURY
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_THROW
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_PILEGROUND
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_ENTER
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_FLEE
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_INTELPIERCING
                || kSkill.GetSkillKind() == GameData.eSkillKind.E_SKILL_TYPE_ULTIMATE
                || kSkill is LSPassiveSkill || !kSkill.CheckFinalUsable(false, false))
                continue;

            // Only skills of other kinds that are not passive and pass CheckFinalUsable reach this
            // point. With bAttackImm set, the range test uses the skill's own sSkill ranges
            // against curTarget.
            if (bAttackImm)
            {
                if (!CanShotTarget(kSkill.sSkill.m_nRangeMinX, kSkill.sSkill.m_nRangeMaxX, kSkill.sSkill.m_nRangeMinY, kSkill.sSkill.m_nRangeMaxY, curTarget))
                    continue;
            }
            else
            {
                if (kSkill.GetLevel() <= 0)
                    continue;
            }
            CoundUseSkillList.Add((uint)kSkill.GetSkillID());
        }

        if (CoundUseSkillList.Count > 0)
        {
            // The roll picks an index into the qualifying ids. The index is checked against the
            // count before it is used, and if the check fails chooseID stays SKL_INVALID.
            int i = curEntity.EntityWorld.GameRandom.Range(0, CoundUseSkillList.Count);
            if (i < CoundUseSkillList.Count)
                chooseID = (int)CoundUseSkillList[i];
        }

        return chooseID;
    }

    /// <summary>
    /// Picks a spot near curTarget on the boss's side of it. The x offset is a random distance
    /// between _ApproachDist and _ApproachDistMax, and the z offset is a random offset between
    /// _ApproachOffset and _ApproachOffsetMax, each signed toward the boss's side. Returns Zero
    /// when there is no target.
    /// </summary>
    protected LSVector GetApproachOffset1()
    {
        LSEntity pkTarget = curTarget;
        if (pkTarget == null)
            return LSVector.Zero;

        LSVector self = curEntity.Transform.Pos;
        LSVector target = pkTarget.Transform.Pos;
        // When self and target share an x or z value, the tie counts as left or below, so the
        // offset goes negative on that axis.
        bool isRight = self.x - target.x > 0;
        bool isUp = self.z - target.z > 0;
        int minDist = _aiParam._ApproachDist;
        int maxDist = _aiParam._ApproachDistMax;
        int minOffset = _aiParam._ApproachOffset;
        int maxOffset = _aiParam._ApproachOffsetMax;
        int randomDist = curEntity.EntityWorld.GameRandom.Range(minDist, maxDist);
        int randomOffset = curEntity.EntityWorld.GameRandom.Range(minOffset, maxOffset);
        int curDist = randomDist;
        int curOffset = randomOffset;
        if (!isRight)
        {
            curDist = -curDist;
        }
        
        if (!isUp)
        {
            curOffset *= -1;
        }

        // The destination is built at the boss's height, so the distance check below ignores any
        // height difference from the target.
        target.y = self.y;
        LSVector destPos = new LSVector(curDist, 0, curOffset) + target;
        int distance = (int)LSVector.Magnitude(destPos - self);
        // If the spot lands nearly on the boss, the distance moves toward the bound farther from
        // the roll. For example, with min 20000, max 40000 and a roll of 22000, the roll is nearer
        // the minimum, so curDist becomes (22000+40000)/2 = 31000, and the side sign is then
        // reapplied.
        if (distance < 1 * 100)//离尽量近的地方距离小于1
        {
            if (Math.Abs(randomDist - minDist) < Math.Abs(randomDist - maxDist))
            {
                curDist = (randomDist + maxDist) / 2;
            }
            else
            {
                curDist = (randomDist + minDist) / 2;
            }
            if (!isRight)
            {
                curDist = -curDist;
            }
            destPos = new LSVector(curDist, 0, curOffset) + target;
        }


        // A spot outside the ground bounds is replaced by one using the minimum distance and
        // minimum offset on the same sides. This fallback is returned without a further bounds
        // check.
        long outHigh = 0L;
        if (!curGame.GroundPickManager.PointInBoundH(destPos.x, destPos.z, ref outHigh))
        {
            curDist = minDist;
            curOffset = minOffset;
            if (!isRight)
            {
                curDist = -curDist;
            }

            if (!isUp)
            {
                curOffset *= -1;
            }

            destPos = new LSVector(curDist, 0, curOffset) + target;
        }

        return destPos;
    }
    
    /// <summary>
    /// Unlike the approach helper, this one puts the maximum offset on x and the maximum distance
    /// on z. Each is signed to the side the boss is on relative to the target, and the result goes
    /// through FormatWalkBoundVec. Returns Zero when there is no target.
    /// </summary>
    protected LSVector GetEscapeOffset()
    {
        LSEntity pkTarget = curTarget;
        if (pkTarget == null)
            return LSVector.Zero;

        LSVector self = curEntity.Transform.Pos;
        LSVector target = pkTarget.Transform.Pos;
        bool isRight = self.x - target.x > 0;
        bool isUp = self.z - target.z > 0;
        int minDist = _aiParam._ApproachDistMax;
        int minOffset = _aiParam._ApproachOffsetMax;
        if (!isRight)
        {
            minOffset = -minOffset;
        }

        if (!isUp)
        {
            minDist *= -1;
        }

        target.y = self.y;
        LSVector destPos = new LSVector(minOffset, 0, minDist) + target;
        return curGame.GroundPickManager.FormatWalkBoundVec(destPos);
    }

    /// <summary>
    /// Only a THROW-kind entity with an owner gets a point near that owner; in every other case the
    /// result is Zero.
    /// </summary>
    protected LSVector GetFollowOffset()
    {
        if (curEntity.Kind == (int)LSEntity.KIND.THROW)
        {
            LSEntity pkUnit = curEntity.Owner;
            if (pkUnit != null)
            {
                LSVector pos = pkUnit.Transform.Pos;
                return GetFollowDestPos(ref pos);
            }

        }

        return LSVector.Zero;
    }
    
    /// <summary>
    /// Takes a random point inside the unit circle, scales each axis by its own roll from Range(15,
    /// 20) divided by 10, and adds the result on x and z to the given position.
    /// </summary>
    protected LSVector GetFollowDestPos(ref LSVector vecPos)
    {
        LSVector2 vec2 = curEntity.EntityWorld.GameRandom.insideUnitCircle;
        vec2.x = vec2.x * curEntity.EntityWorld.GameRandom.Range(15, 20) / 10;
        vec2.y = vec2.y * curEntity.EntityWorld.GameRandom.Range(15, 20) / 10;
        LSVector pos = vecPos + new LSVector(vec2.x, 0, vec2.y);
        return pos;
    }

    /// <summary>
    /// Fills BestDis with the x and y distance to stand at for the skill, taken from its level-1
    /// template. When the template is missing it returns false and leaves BestDis at Zero.
    /// </summary>
    public bool GetSkillAttackBestRange(int kSkillID, out LSVector BestDis)
    {
        BestDis = LSVector.Zero;
        GameData.SkillTemplateData skillData = GameData.DataLayer.Instance.skillTplata;
        GameData.XplSkillTemplateNew.StructSkillTemplateNew pkSkillTpl = null;
        this._minBestAttackDisRatio = _aiParam._MinBestAttackDisRatio;
        this._maxBestAttackDisRatio = _aiParam._MaxBestAttackDisRatio;
        if (skillData.GetSkillData(kSkillID, 1, ref pkSkillTpl))
        {
            // A rolled distance needs a non-zero best X in the template and both table ratios. For
            // example, max X 10000 with ratios 50 and 80 rolls x between 5000 and 8000, and the
            // result is then clamped into the skill's min-max X. The y axis works the same way
            // with the Y range.
            if (pkSkillTpl.m_nRangeBestX != 0 && this._minBestAttackDisRatio != 0 && this._maxBestAttackDisRatio != 0)
            {
                BestDis.x = curEntity.EntityWorld.GameRandom.Range(pkSkillTpl.m_nRangeMaxX * _minBestAttackDisRatio / 100, pkSkillTpl.m_nRangeMaxX * this._maxBestAttackDisRatio / 100);
                if (BestDis.x < pkSkillTpl.m_nRangeMinX)
                    BestDis.x = pkSkillTpl.m_nRangeMinX;

                if (BestDis.x > pkSkillTpl.m_nRangeMaxX)
                    BestDis.x = pkSkillTpl.m_nRangeMaxX;
                
                BestDis.y = curEntity.EntityWorld.GameRandom.Range(pkSkillTpl.m_nRangeMaxY * _minBestAttackDisRatio / 100, pkSkillTpl.m_nRangeMaxY * this._maxBestAttackDisRatio / 100);
                if (BestDis.y < pkSkillTpl.m_nRangeMinY)
                    BestDis.y = pkSkillTpl.m_nRangeMinY;

                if (BestDis.y > pkSkillTpl.m_nRangeMaxY)
                    BestDis.y = pkSkillTpl.m_nRangeMaxY;
            }
            else
            {
                // Otherwise the midpoint of each range is used: min X 2000 and max X 10000 give
                // 6000.
                BestDis.x = (pkSkillTpl.m_nRangeMinX + (pkSkillTpl.m_nRangeMaxX - pkSkillTpl.m_nRangeMinX) / 2);
                BestDis.y = (pkSkillTpl.m_nRangeMinY + (pkSkillTpl.m_nRangeMaxY - pkSkillTpl.m_nRangeMinY) / 2);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Looks for a walkable grid cell beside curTarget, trying four candidates in order. The first
    /// two are the cells just past the target's RANGE_X_M2 extent, on the boss's x side and then
    /// the far x side; the last two are the same pair along z, using RANGE_Y_M2. bCanGo is false
    /// when there is no target or when every untried candidate fails.
    /// </summary>
    public LSVector GetBrokenAttackPosition(LSVector fBestRange, out bool bCanGo)
    {
        bCanGo = true;
        LSEntity pkTarget = curTarget;

        if (pkTarget == null)
        {
            bCanGo = false;
            return LSVector.Zero;
        }

        int xLength = (int)pkTarget.Attribute.GetAttr(GameData.AttrID.RANGE_X_M2);
        int yLength = (int)pkTarget.Attribute.GetAttr(GameData.AttrID.RANGE_Y_M2);
        LSVector vSelfPos = curEntity.Transform.Pos;
        LSVector vOldTargetPos = pkTarget.Transform.Pos;
        LSVector vGoalPos = LSVector.Zero;
        bool bisRight = vSelfPos.x - vOldTargetPos.x > 0;
        bool bisUp = vSelfPos.z - vOldTargetPos.z > 0;

        int selfIndexX = 0, selfIndexY = 0, asIndexX = 0, asIndexY = 0;

        // PointToIndex fills selfIndexX/Y with the target's cell, and closetIndexX/Y keep that
        // cell as the base. The self and as indexes are then overwritten with the candidate cells.
        curGame.GroundPickManager.PointToIndex(vOldTargetPos, out selfIndexX, out selfIndexY);

        int closetIndexX = selfIndexX;
        int closetIndexY = selfIndexY;

        long deltaX, deltaY, extremeX, extremeY;

        // Example: with the target cell at x 10, RANGE_X_M2 2 and the boss on the right,
        // selfIndexX is 10-2-1 = 7 and asIndexX is 13, both on the target's row.
        if (!bisRight)
        {
            deltaX = -fBestRange.x;
            selfIndexX = closetIndexX + xLength + 1;
            asIndexX = closetIndexX - xLength - 1;
            extremeX = fBestRange.x;
        }
        else
        {
            deltaX = fBestRange.x;
            selfIndexX = closetIndexX - xLength - 1;
            asIndexX = closetIndexX + xLength + 1;
            extremeX = -fBestRange.x;
        }

        if (!m_bFindWay1 && GetPointCanGo(selfIndexX, selfIndexY, deltaX, 0, ref vOldTargetPos, ref vSelfPos, out vGoalPos))
        {
            m_bFindWay1 = true;
            return vGoalPos;
        }

        if (!m_bFindWay2 && GetPointCanGo(asIndexX, selfIndexY, extremeX, 0, ref vOldTargetPos, ref vSelfPos, out vGoalPos))
        {
            m_bFindWay2 = true;
            return vGoalPos;
        }

        // The z candidates use the target's column, closetIndexX, with rows one past RANGE_Y_M2 on
        // each side, ordered by which side the boss is on.
        if (!bisUp)
        {
            deltaY = -fBestRange.y;
            selfIndexY = closetIndexY + yLength + 1;
            asIndexY = closetIndexY - yLength - 1;
            extremeY = fBestRange.y;
        }
        else
        {
            deltaY = fBestRange.y;
            selfIndexY = closetIndexY - yLength - 1;
            asIndexY = closetIndexY + yLength + 1;
            extremeY = -fBestRange.y;
        }

        if (!m_bFindWay3 && GetPointCanGo(closetIndexX, selfIndexY, 0, deltaY, ref vOldTargetPos, ref vSelfPos, out vGoalPos))
        {
            m_bFindWay3 = true;
            return vGoalPos;
        }

        if (!m_bFindWay4 && GetPointCanGo(closetIndexX, asIndexY, 0, extremeY, ref vOldTargetPos, ref vSelfPos, out vGoalPos))
        {
            m_bFindWay4 = true;
            return vGoalPos;
        }

        // At this point vGoalPos holds whatever the last tried candidate wrote, or Zero when every
        // flag was already set.
        bCanGo = false;
        return vGoalPos;
    }

    /// <summary>
    /// Turns a grid cell into a position at destPos's height. It returns true when that position is
    /// inside the ground bounds and not blocked. A cell with no info gives targetPos and false;
    /// otherwise nFinalPos is the cell's position even when the result is false.
    /// </summary>
    public bool GetPointCanGo(int nIndexX, int nIndexY, long deltaX, long deltaY, ref LSVector targetPos, ref LSVector destPos, out LSVector nFinalPos)
    {
        LSGroundPickInfo kPoint = curGame.GroundPickManager.GetPointInfo(nIndexX, nIndexY);
        if (kPoint == null)
        {
            nFinalPos = targetPos;
            return false;
        }

        LSVector newTargetPos = targetPos;
        newTargetPos = kPoint.vecPos;
        newTargetPos.y = destPos.y;
        nFinalPos = new LSVector(0, 0, 0) + newTargetPos;

        long outHigh = 0L;
        if (curGame.GroundPickManager.PointInBoundH(nFinalPos.x, nFinalPos.z, ref outHigh) &&
                !curGame.GroundPickManager.PointBeBlocked(ref nFinalPos))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Places the boss off curTarget on the boss's own side. The x distance is the best range x
    /// plus the target's RANGE_X_M2 times GroundPickManager.PickX, and the z distance is the best
    /// range y. For example, best x 5000, RANGE_X_M2 2 and PickX 1000 give 7000.
    /// </summary>
    public LSVector GetBestAttackPosition(LSVector fBestRange, bool bIsNeedFormatWalkBoundVec = true)
    {
        if (curTarget == null)
            return LSVector.Zero;

        LSVector vSelfPos = curEntity.Transform.Pos;
        LSVector vOldTargetPos = curTarget.Transform.Pos;
        bool bisRight = vSelfPos.x - vOldTargetPos.x > 0;
        bool bisUp = vSelfPos.z - vOldTargetPos.z > 0;
        long deltaX = fBestRange.x + curTarget.Attribute.GetAttr(GameData.AttrID.RANGE_X_M2) * curGame.GroundPickManager.PickX;
        long deltaY = fBestRange.y;

        if (!bisRight)
            deltaX *= -1;

        if (!bisUp)
            deltaY *= -1;

        vOldTargetPos.y = vSelfPos.y;
        // Passing false returns the raw point without running FormatWalkBoundVec.
        if (bIsNeedFormatWalkBoundVec)
        {
            return curGame.GroundPickManager.FormatWalkBoundVec(new LSVector(deltaX, 0, deltaY) + vOldTargetPos);
        }
        else
        {
            return new LSVector(deltaX, 0, deltaY) + vOldTargetPos;
        }
        
    }

    #region 获取ai表数据
    /// <summary>
    /// Loads _aiParam once from the AI parameter table row for the entity's PVEAIKind; later calls
    /// return early. With no table, _aiParam stays null. With a table but no matching row, a fresh
    /// AIParam keeps its defaults.
    /// </summary>
    public void GetAIParam()
    {
        if (curEntity == null)
            return;

        string pkKind = curEntity.Attribute.PVEAIKind;

        if (_aiParam != null)
            return;

        GameData.AIParamData pkAIParamData = GameData.DataLayer.Instance.aiParamData;
        if (pkAIParamData != null)
        {
            _aiParam = new AIParam();
            var data = pkAIParamData.GetAIParam(pkKind);
            if (data != null)
            {
                // Table times are milliseconds converted into frames, multiplying before dividing:
                // 1500 with FRAME_RATE 30 gives 45 frames. Values below 1000/FRAME_RATE
                // milliseconds become 0 frames.
                _aiParam._RestStandTime = data.m_nRestStandTime * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._RestStandTimeRange = data.m_nRestStandTimeRange * libLockstep.Config.FRAME_RATE / 1000;
                // Table distances are stored multiplied by ten, so a table value of 3000 becomes
                // 30000.
                _aiParam._WanderDistanceRange = data.m_nWanderDistanceRange * 10;
                _aiParam._StandTime = data.m_nStandTime * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._StandTimeRange = data.m_nStandTimeRange * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._ApproachTimeOut = data.m_nApproachTimeOut * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._PrimeTimeOut = data.m_nPrimeTimeOut * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._TargetLastAttackerTime = data.m_nTargetLastAttackerTime * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._ApproachDist = data.m_nApproachDist * 10;
                _aiParam._ApproachDistMax = data.m_nApproachDistMax * 10;
                _aiParam._ApproachOffset = data.m_nApproachOffset * 10;
                _aiParam._ApproachOffsetMax = data.m_nApproachOffsetMax * 10;
                _aiParam._OppoAttackProb = data.m_nOppoAttackProb;
                _aiParam._StandSelectTargetProb = data.m_nStandSelectTargetProb;
                _aiParam._OppoAttackCheckStartDelay = data.m_nOppoAttackCheckStartDelay * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._OppoAttackCheckCycle = data.m_nOppoAttackCheckCycle * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._NeedRunDistance = data.m_nNeedRunDistance * 10;
                _aiParam._PrimeAttackCheckCycle = data.m_nPrimeAttackCheckCycle * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._BeHitCounterProb = data.m_nBeHitCounterProb;
                _aiParam._AttackNumMin = data.m_nAttackNumMin;
                _aiParam._AttackNumMax = data.m_nAttackNumMax;
                _aiParam._StandProp = data.m_nStandProp;
                _aiParam._ProvokeProp = data.m_nProvokeProp;
                _aiParam._ProvokeDis = data.m_nProvokeDis * 10;
                _aiParam._ApproachMinTime = data.m_nApproachMinTime * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._ApproachMaxTime = data.m_nApproachMaxTime * libLockstep.Config.FRAME_RATE / 1000;
                _aiParam._PkTargetgroundRunawayProb = data.m_nPkTargetGroundRunawayProb;
                _aiParam._UseComboProb = data.m_nUseComboProb;
                _aiParam._UseFleeSkillWhileBeHitDuration = data.m_nUseFleeSkillWhileBeHitDuration * libLockstep.Config.FRAME_RATE / 1000;
                // The best attack distance is "min;max" percent text, and only a two-part value
                // sets the ratios. int.Parse throws on a part that is not a whole number. Any
                // other form leaves both ratios at 0, which makes GetSkillAttackBestRange use the
                // range midpoints.
                string[] strArr = data.m_strBestAttackDistance.Split(';');
                if (strArr.Length == 2)
                {
                    _aiParam._MinBestAttackDisRatio = int.Parse(strArr[0]);
                    _aiParam._MaxBestAttackDisRatio = int.Parse(strArr[1]);
                }
            }
        }
    }

    /// <summary>
    /// Runs the base setup first, then loads the AI tuning and creates RegisterTargetCounter, which
    /// SleepUpdate needs.
    /// </summary>
    public override void SetParent(object[] obj)
    {
        base.SetParent(obj);
        GetAIParam();
        RegisterTargetCounter = new GameData.LSCounter(REGISTERTARGET_INTERVALTIME);
    }
    #endregion
}
