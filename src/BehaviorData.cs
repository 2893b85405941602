/*
 * Keeps per-entity behavior state for the battle logic, split into small component classes: idle
 * time, timed restrictions, shader highlight layers, catching and being caught, a
 * hurt-and-disappear effect, movement along a locked path, and a commander's survival time. Most
 * classes derive from BehaviorDataBase and repeat one contract. Reset returns fields to their
 * starting values, and OverrideData copies them from another instance of the same class through an
 * as cast. Overwrite copies them unless LSBase.HasOverwrite reports this instance as done, then
 * calls base.Overwrite and Overwrite_Custom. The restriction and catch classes reach the owning
 * entity through Parent, reading its liveness, its shields and the shared target list.
 */
using DeepCopy;
using System.Collections.Generic;
using GFramework;
using GameData;
using System;
using static GameData.XplCommon;
using static GameData.XplActTemplate.StructActTemplate.FrameData.Event;
using static GameData.XplActTemplate.StructActTemplate.FrameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public partial class BehaviorDataState : ISnapshotData
    {
        /// <summary>
        /// Reset leaves this counter unchanged; it changes only through the property setter,
        /// OverrideData or Overwrite.
        /// </summary>
        private int curIdleTime;

        public int CurIdleTime
        {
            get { return curIdleTime; }
            set { curIdleTime = value; }
        }

        public void Reset()
        {

        }

        public void OverrideData(BehaviorDataState componentData)
        {
            curIdleTime = componentData.curIdleTime;
        }

        /// <summary>
        /// Guarded by OverwriteManager.HasOverwrite rather than LSBase.HasOverwrite. It copies the
        /// single counter and then calls Overwrite_Custom.
        /// </summary>
        public virtual void Overwrite(BehaviorDataState other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            this.curIdleTime = other.curIdleTime;
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Restriction timers kept in three parallel arrays indexed by the integer value of
    /// RestrictDefine. They hold the time stored for each restriction, a flag raised when a
    /// restriction starts from zero, and a flag raised when an active restriction is ended.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_Restricted : BehaviorDataBase
    {
        private int[] restrictedTimeList;
        private bool[] restrictedToStartList;
        private bool[] restrictedToEndList;

        /// <summary>
        /// These properties hand out the arrays themselves, so writes through them change this
        /// instance's timers and flags directly.
        /// </summary>
        public int[] RestrictedTimeList
        {
            get
            {
                return restrictedTimeList;
            }
        }

        public bool[] RestrictedToStartDic
        {
            get
            {
                return restrictedToStartList;
            }
        }

        public bool[] RestrictedToEndDic
        {
            get
            {
                return restrictedToEndList;
            }
        }

        private string beHitActingName = "";
        public string strBeHitActingName { get { return beHitActingName; } }

        /// <summary>
        /// Each array gets Busy + 1 slots, so every RestrictDefine whose value lies in 0..Busy has
        /// a slot. A value outside that range throws IndexOutOfRangeException in each method that
        /// indexes with it.
        /// </summary>
        public BehaviorData_Restricted()
        {
            int size = (int)RestrictDefine.Busy + 1;
            restrictedTimeList = new int[size];
            restrictedToStartList = new bool[size];
            restrictedToEndList = new bool[size];
        }

        /// <summary>
        /// Returns false without changing anything when the parent is not alive, when GodComp
        /// reports IsGod, or when SteadyShieldComp reports a steady shield. The two component
        /// checks are skipped when those components are null.
        /// </summary>
        public bool StartRestrict(RestrictDefine define, int time)
        {
            if (!Parent.Attribute.IsAlive)
                return false;
            if (Parent.GodComp != null && Parent.GodComp.IsGod())
                return false;
            if (Parent.SteadyShieldComp != null && Parent.SteadyShieldComp.IsInSteadyShield())
                return false;
            // A Sleep restriction cannot be applied again while its stored time is above zero,
            // even with a longer time.
            if (define == RestrictDefine.Sleep)
            {
                if (restrictedTimeList[(int)RestrictDefine.Sleep] > 0)
                {
                    return false;
                }
            }
            // For Halt, records the name of the be-hit acting the parent is playing now, if there
            // is one; otherwise the previous name stays.
            if (define == RestrictDefine.Halt)
            {
                if (Parent.Behavior != null && Parent.Behavior.BehaviorData.CurBeHitActing != null)
                {
                    beHitActingName = Parent.Behavior.BehaviorData.CurBeHitActing.ActingName;
                }
            }
            // The stored time only grows. With 90 stored, a call with 60 returns false and keeps
            // 90, while a call with 120 stores 120 and returns true. The start flag depends only
            // on the old time being 0, so it is raised before the comparison, whether or not the
            // new time is then stored.
            var oldTime = restrictedTimeList[(int)define];
            if (oldTime == 0)
            {
                restrictedToStartList[(int)define] = true; //restrictedTime当前为0，startToRestrict标记为true 
            }
            if (oldTime < time)
            {
                restrictedTimeList[(int)define] = time;
                return true; //成功时才返回true
            }
            return false;
        }

        /// <summary>
        /// Only the base reset runs, so the timers, both flag arrays and beHitActingName keep their
        /// values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Zeroes every active timer and raises its end flag. Slots already at 0 get no end flag.
        /// </summary>
        public void ClearRestricted()
        {
            for (int i = 0; i < (int)RestrictDefine.Busy + 1; i++)
            {
                if (restrictedTimeList[i] > 0)
                {
                    restrictedTimeList[i] = 0;
                    restrictedToEndList[i] = true;
                }
            }
        }

        /// <summary>
        /// Does the same as one step of ClearRestricted: an inactive restriction is left alone and
        /// gets no end flag.
        /// </summary>
        public void EndRestricted(RestrictDefine define)
        {
            if (restrictedTimeList[(int)define] > 0)
            {
                restrictedTimeList[(int)define] = 0;
                restrictedToEndList[(int)define] = true;
            }
        }

        /// <summary>
        /// Copies element by element into the existing arrays, so both instances need at least Busy
        /// + 1 slots. beHitActingName is not copied here, although Overwrite does copy it.
        /// </summary>
        public override void OverrideData(EntityComponentData componentData)
        {
            BehaviorData_Restricted data = componentData as BehaviorData_Restricted;
            for (int i = 0; i < (int)RestrictDefine.Busy + 1; i++)
            {
                restrictedTimeList[i] = data.restrictedTimeList[i];
                restrictedToStartList[i] = data.restrictedToStartList[i];
                restrictedToEndList[i] = data.restrictedToEndList[i];
            }
        }

        public override void Overwrite(EntityComponentData other)
        {
            // When LSBase.HasOverwrite holds, neither these fields nor the base class are written.
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorData_Restricted)
            {
                BehaviorData_Restricted o = other as BehaviorData_Restricted;
                if (o.restrictedTimeList == null)
                {
                    restrictedTimeList = null;
                }
                else
                {
                    // Each array is set to null when the source's array is null, and reallocated
                    // when it is missing or has a different length. It is then filled through
                    // GameDataExtension.Overwrite, so after this call its length matches the
                    // source's.
                    if (restrictedTimeList == null || restrictedTimeList.Length != o.restrictedTimeList.Length)
                        restrictedTimeList = new int[o.restrictedTimeList.Length];
                    GameData.GameDataExtension.Overwrite(restrictedTimeList, o.restrictedTimeList);
                }

                if (o.restrictedToStartList == null)
                {
                    restrictedToStartList = null;
                }
                else
                {
                    if (restrictedToStartList == null || restrictedToStartList.Length != o.restrictedToStartList.Length)
                        restrictedToStartList = new bool[o.restrictedToStartList.Length];
                    GameDataExtension.Overwrite(restrictedToStartList, o.restrictedToStartList);
                }

                if (o.restrictedToEndList == null)
                {
                    restrictedToEndList = null;
                }
                else
                {
                    if (restrictedToEndList == null || restrictedToEndList.Length != o.restrictedToEndList.Length)
                        restrictedToEndList = new bool[o.restrictedToEndList.Length];
                    GameDataExtension.Overwrite(restrictedToEndList, o.restrictedToEndList);
                }
                this.beHitActingName = o.beHitActingName;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Holds five highlight layers of each kind, indexed by FresnelAndOutlineLayer. A layer value
    /// of 5 or more throws IndexOutOfRangeException.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_Visual : BehaviorDataBase
    {
        public FresnelData[] FresnelDataArray = new FresnelData[5];
        public OutlineData[] OutlineDataArray = new OutlineData[5];

        /// <summary>
        /// The array elements stay null until Init creates them. The Start and Clear methods
        /// therefore need Init to have run first, or they throw NullReferenceException.
        /// </summary>
        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);

            for (int i = 0; i < FresnelDataArray.Length; ++i)
                FresnelDataArray[i] = new FresnelData();

            for (int i = 0; i < OutlineDataArray.Length; ++i)
                OutlineDataArray[i] = new OutlineData();
        }

        public void StartFresnelShaderEffect(FresnelAndOutlineLayer type, float lastTime, float disappearTime, float power, LColor color)
        {
            // The layer's integer value picks the slot, and the effect parameters are passed
            // unchanged to that slot's FresnelData.
            FresnelDataArray[(int)type].StartFresnelShaderEffect(lastTime, disappearTime, power, color);
        }

        public void ClearFresnelShaderEffect(FresnelAndOutlineLayer type)
        {
            FresnelDataArray[(int)type].ClearFresnelShaderEffect();
        }

        public void StartOutline(FresnelAndOutlineLayer type, float lastTime, float width, LColor color)
        {
            OutlineDataArray[(int)type].StartOutline(lastTime, width, color);
        }

        public void ClearOutline(FresnelAndOutlineLayer type)
        {
            OutlineDataArray[(int)type].ClearOutline();
        }

        /// <summary>
        /// Only the base reset runs; Fresnel and outline effects already started are not cleared
        /// here.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
        }
    }

    /// <summary>
    /// Catch state for both sides. It holds the catcher's limits, release flags and keyframe data,
    /// and IsBeCatching on an entity that is being held.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_Catch : BehaviorDataBase
    {
        private bool m_bIsCatchBegin = false;
        private bool m_bIsCanCatch = false;
        private bool isBeCatching = false; // 被某个技能抓取中

        private int m_maxTargetCount; //技能可以抓取的敌人数量, 无上限则为 0
        private bool isToRelease;  //是否准备释放,但还在播放结尾阶段
        private bool isBreak;  //打断
        private int catchSwitchIndex;
        private string catchNode;   // 抓取 SocketNode

        private string targetActingId; //被命中者触发的技能的ActingId
        private bool notHaveNextBoxData;//是否计算出的下个抓取位置为null
        private CatchTargetTransform prevKF;  // 上一个关键帧位置
        private CatchTargetTransform nextKF;  // 下一个关键帧位置
        private ushort prevKF_frameIndex;
        private ushort nextKF_frameIndex;

        private LSVector curTargetRotation;  // 总位置与总角度（用于处理关键帧的回退
        private LSVector curTargetOffset;

        /// <summary>
        /// This list is not stored here: reads and writes go to the list on Parent.BehaviorData, so
        /// ClearTarget empties that shared list.
        /// </summary>
        public List<LSEntity> TargetList { get { return Parent.BehaviorData.TargetList; } }

        public int m_nMaxTargetCount
        {
            get { return m_maxTargetCount; }
            set { m_maxTargetCount = value; }
        }

        public bool IsCatchBegin
        {
            get { return m_bIsCatchBegin; }
            set { m_bIsCatchBegin = value; }
        }

        public bool IsCanCatch
        {
            get { return m_bIsCanCatch; }
            set { m_bIsCanCatch = value; }
        }

        public bool IsBeCatching
        {
            get { return isBeCatching; }
            set { isBeCatching = value; }
        }

        public bool IsToRelease
        {
            get { return isToRelease; }
            set { isToRelease = value; }
        }

        public bool IsBreak
        {
            get { return isBreak; }
            set { isBreak = value; }
        }

        public int CatchSwitchActIndex
        {
            get => catchSwitchIndex;
            set => catchSwitchIndex = value;
        }

        public string CatchNode
        {
            get => catchNode;
            set => catchNode = value;
        }

        public string TargetActingId
        {
            get => targetActingId;
            set => targetActingId = value;
        }

        public bool NotHaveNextBoxData
        {
            get => notHaveNextBoxData;
            set => notHaveNextBoxData = value;
        }

        public CatchTargetTransform PrevKF
        {
            get => prevKF;
            set => prevKF = value;
        }

        public CatchTargetTransform NextKF
        {
            get => nextKF;
            set => nextKF = value;
        }

        public ushort PrevKF_frameIndex
        {
            get => prevKF_frameIndex;
            set => prevKF_frameIndex = value;
        }

        public ushort NextKF_frameIndex
        {
            get => nextKF_frameIndex;
            set => nextKF_frameIndex = value;
        }

        public LSVector CurTargetRotation
        {
            get => curTargetRotation;
            set => curTargetRotation = value;
        }

        public LSVector CurTargetOffset
        {
            get => curTargetOffset;
            set => curTargetOffset = value;
        }

        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);
        }

        /// <summary>
        /// A limit of 0 means no limit. With a limit of 0 this returns true; with 3 and two targets
        /// it returns true; with 3 and three targets it returns false.
        /// </summary>
        public bool CanAddTarget()
        {
            return (m_maxTargetCount == 0 || m_maxTargetCount > TargetList.Count);
        }

        /// <summary>
        /// Starts a catch: both catch flags become true and the keyframe and target-acting state is
        /// cleared. A configured limit of 0 or less becomes 1, so after this call the limit is
        /// never the unlimited value 0. isToRelease and isBreak are not reset here.
        /// </summary>
        public void OnCatchBegin(CatchBegin catchBegin)
        {
            IsCatchBegin = true;
            IsCanCatch = true;
            catchNode = catchBegin.m_strCatchTargetNode;
            m_maxTargetCount = catchBegin.m_nMaxCatchCount;
            if (!(m_maxTargetCount > 0))
            {
                m_maxTargetCount = 1;
            }

            targetActingId = null;
            notHaveNextBoxData = false;
            prevKF = null;
            nextKF = null;
            prevKF_frameIndex = 0;
            nextKF_frameIndex = 0;

            curTargetRotation = LSVector.Zero;
            curTargetOffset = LSVector.Zero;

            catchSwitchIndex = catchBegin.m_nSwitchCatchIndex;
        }

        public void OnTargetTriggerActing(string ActingId)
        {
            targetActingId = ActingId;
        }

        /// <summary>
        /// Compares against m_nMaxTargetCount directly instead of calling CanAddTarget, so a limit
        /// of 0 admits no target here. After OnCatchBegin the limit is at least 1. An entity
        /// already in the list is ignored.
        /// </summary>
        public void OnAddCatchTarget(LSEntity entity)
        {
            if (!(TargetList.Count < m_nMaxTargetCount))
            {
                return;
            }
            else if (!TargetList.Contains(entity))
            {
                // Marks the caught entity through its own BehaviorData_Catch, fetched with
                // BehaviorDataDefine.Catch, so that entity needs this component.
                entity.BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataDefine.Catch).IsBeCatching = true;
                TargetList.Add(entity);
            }
        }

        /// <summary>
        /// Does nothing unless a catch has begun. Otherwise it stops further catching and marks a
        /// pending release, leaving IsCatchBegin true.
        /// </summary>
        public void CatchRelease(bool isBreak = false)
        {
            if (IsCatchBegin)
            {
                IsCanCatch = false;
                isToRelease = true;
                this.isBreak = isBreak;
            }
        }

        /// <summary>
        /// Clears the list shared with Parent.BehaviorData and sets the limit to 0. IsBeCatching on
        /// the removed entities is not touched here.
        /// </summary>
        public void ClearTarget()
        {
            TargetList.Clear();
            m_maxTargetCount = 0;
        }

        /// <summary>
        /// isBeCatching and catchNode keep their values across Reset, and the shared target list is
        /// not cleared.
        /// </summary>
        public override void Reset()
        {
            m_maxTargetCount = 0;
            m_bIsCatchBegin = false;
            m_bIsCanCatch = false;
            isToRelease = false;
            isBreak = false;
            targetActingId = null;
            notHaveNextBoxData = false;
            prevKF = null;
            nextKF = null;
            prevKF_frameIndex = 0;
            nextKF_frameIndex = 0;
            curTargetRotation = LSVector.Zero;
            curTargetOffset = LSVector.Zero;
            catchSwitchIndex = 0;
        }

        /// <summary>
        /// Copies every field except isBeCatching, which only Overwrite transfers.
        /// </summary>
        public override void OverrideData(EntityComponentData componentData)
        {
            BehaviorData_Catch data = componentData as BehaviorData_Catch;
            m_maxTargetCount = data.m_maxTargetCount;
            m_bIsCatchBegin = data.m_bIsCatchBegin;
            m_bIsCanCatch = data.m_bIsCanCatch;
            isToRelease = data.isToRelease;
            isBreak = data.isBreak;
            catchNode = data.catchNode;
            targetActingId = data.targetActingId;
            notHaveNextBoxData = data.notHaveNextBoxData;
            prevKF = data.prevKF;
            nextKF = data.nextKF;
            prevKF_frameIndex = data.prevKF_frameIndex;
            nextKF_frameIndex = data.nextKF_frameIndex;
            curTargetRotation = data.CurTargetRotation;
            curTargetOffset = data.CurTargetOffset;
            catchSwitchIndex = data.catchSwitchIndex;
        }

        /// <summary>
        /// Copies all sixteen fields when other is a BehaviorData_Catch, passing the two vectors
        /// through GameDataExtension.Overwrite. TargetList is not a field of this class and is not
        /// part of this copy.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorData_Catch)
            {
                BehaviorData_Catch o = other as BehaviorData_Catch;
                this.m_maxTargetCount = o.m_maxTargetCount;
                this.m_bIsCatchBegin = o.m_bIsCatchBegin;
                this.m_bIsCanCatch = o.m_bIsCanCatch;
                this.isBeCatching = o.isBeCatching;
                this.isToRelease = o.isToRelease;
                this.isBreak = o.isBreak;
                this.catchSwitchIndex = o.catchSwitchIndex;
                this.catchNode = o.catchNode;
                this.targetActingId = o.targetActingId;
                this.notHaveNextBoxData = o.notHaveNextBoxData;
                this.prevKF = o.prevKF;
                this.nextKF = o.nextKF;
                this.prevKF_frameIndex = o.prevKF_frameIndex;
                this.nextKF_frameIndex = o.nextKF_frameIndex;
                this.curTargetRotation = GameDataExtension.Overwrite(this.curTargetRotation, o.curTargetRotation);
                this.curTargetOffset = GameDataExtension.Overwrite(this.curTargetOffset, o.curTargetOffset);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Hurt-disappear state filled from an AttackPhysEffect.HurtDisappear config.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_HurtDisappear : BehaviorDataBase
    {
        private bool m_bHurtDisappear = false;
        private int nHurtDisppearDurate = 0;
        private int nHurtDisppearDelayDurate = 0;
        private AttackPhysEffect.HurtDisappear curHurtDisappear;
        private bool isStartBegin;

        public bool IsInHurtDisappear
        {
            get { return m_bHurtDisappear; }
            set { m_bHurtDisappear = value; }
        }

        public bool IsStartBegin
        {
            get { return isStartBegin; }
            set { isStartBegin = value; }
        }

        public int HurtDisppearDurate
        {
            get { return nHurtDisppearDurate; }
            set { nHurtDisppearDurate = value; }
        }

        public int HurtDisppearDelayDurate
        {
            get { return nHurtDisppearDelayDurate; }
            set { nHurtDisppearDelayDurate = value; }
        }

        public AttackPhysEffect.HurtDisappear CurHurtDisappear
        {
            get { return curHurtDisappear; }
            set { curHurtDisappear = value; }
        }

        /// <summary>
        /// Arms the effect: isStartBegin becomes true and IsInHurtDisappear false. Both durations
        /// are read from the config, which is also kept in CurHurtDisappear.
        /// </summary>
        public void DoInHurtDisappear(AttackPhysEffect.HurtDisappear hurtDisappear)
        {
            isStartBegin = true;
            m_bHurtDisappear = false;
            CurHurtDisappear = hurtDisappear;

            nHurtDisppearDurate = hurtDisappear.m_nHurtdisappearTime;
            nHurtDisppearDelayDurate = hurtDisappear.m_nHurtdisappearDelayTime;
        }

        public override void Reset()
        {
            m_bHurtDisappear = false;
            nHurtDisppearDurate = 0;
            nHurtDisppearDelayDurate = 0;
            curHurtDisappear = null;
            isStartBegin = false;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            BehaviorData_HurtDisappear data = componentData as BehaviorData_HurtDisappear;
            m_bHurtDisappear = data.m_bHurtDisappear;
            nHurtDisppearDurate = data.nHurtDisppearDurate;
            nHurtDisppearDelayDurate = data.nHurtDisppearDelayDurate;
            curHurtDisappear = data.curHurtDisappear;
            isStartBegin = data.isStartBegin;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorData_HurtDisappear)
            {
                BehaviorData_HurtDisappear o = other as BehaviorData_HurtDisappear;
                this.m_bHurtDisappear = o.m_bHurtDisappear;
                this.nHurtDisppearDurate = o.nHurtDisppearDurate;
                this.nHurtDisppearDelayDurate = o.nHurtDisppearDelayDurate;
                this.curHurtDisappear = o.curHurtDisappear;
                this.isStartBegin = o.isStartBegin;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Lock-path movement state: start and end positions, speed, and completion and trigger flags.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_LockPath : BehaviorDataBase
    {
        private bool isLockPath = false;
        private bool isCompletePath = false;
        private LSVector startPos = LSVector.Zero;
        private LSVector endPos = LSVector.Zero;
        private int lockPathSpeed = 0;
        private bool isTriggerSkill = false;

        public bool IsLockPath
        {
            get { return isLockPath; }
            set { isLockPath = value; }
        }

        public bool IsCompletePath
        {
            get { return isCompletePath; }
            set { isCompletePath = value; }
        }

        public LSVector StartPos
        {
            get { return startPos; }
            set { startPos = value; }
        }

        public LSVector EndPos
        {
            get { return endPos; }
            set { endPos = value; }
        }

        public int LockPathSpeed
        {
            get { return lockPathSpeed; }
            set { lockPathSpeed = value; }
        }

        public bool IsTriggerSkill
        {
            get { return isTriggerSkill; }
            set { isTriggerSkill = value; }
        }

        /// <summary>
        /// Calls base.Reset and then clears all six of this class's own fields.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            isLockPath = false;
            isCompletePath = false;
            startPos = LSVector.Zero;
            endPos = LSVector.Zero;
            lockPathSpeed = 0;
            isTriggerSkill = false;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            BehaviorData_LockPath data = componentData as BehaviorData_LockPath;
            isLockPath = data.isLockPath;
            isCompletePath = data.isCompletePath;
            startPos = data.startPos;
            endPos = data.endPos;
            lockPathSpeed = data.lockPathSpeed;
            isTriggerSkill = data.isTriggerSkill;
        }

        /// <summary>
        /// Positions go through GameDataExtension.Overwrite; speed and the flags are assigned
        /// directly.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorData_LockPath)
            {
                BehaviorData_LockPath o = other as BehaviorData_LockPath;
                this.isLockPath = o.isLockPath;
                this.isCompletePath = o.isCompletePath;
                this.startPos = GameDataExtension.Overwrite(this.startPos, o.startPos);
                this.endPos = GameDataExtension.Overwrite(this.endPos, o.endPos);
                this.lockPathSpeed = o.lockPathSpeed;
                this.isTriggerSkill = o.isTriggerSkill;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Commander survival state: live time, a stay-forever flag, a leave flag and a list of
    /// EntranceParam entries.
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_CommanderSurvive: BehaviorDataBase
    {
        private int liveTime = 0;
        private bool bpitLiveForever = false;
        /// <summary>
        /// Created at construction; Reset empties this list rather than allocating a new one.
        /// </summary>
        public List<EntranceParam>  lstLeaveParam = new List<EntranceParam>();
        public bool isCommanderLeave = false;

        public int LiveTime
        {
            get { return liveTime; }
            set { liveTime = value; }
        }
        public bool PitLiveForever
        {
            get { return bpitLiveForever; }
            set { bpitLiveForever = value; }
        }

        public bool IsCommanderLeave
        {
            get { return isCommanderLeave; }
            set { isCommanderLeave = value; }
        }

        /// <summary>
        /// Clears lstLeaveParam in place instead of replacing it, so the list must be non-null
        /// here. Overwrite sets it to null when the source's list is null.
        /// </summary>
        public override void Reset()
        {
            liveTime = 0;
            bpitLiveForever = false;
            lstLeaveParam.Clear();
            isCommanderLeave = false;
        }

        /// <summary>
        /// Copies only the three scalar fields; lstLeaveParam is not copied here, while Overwrite
        /// does copy it.
        /// </summary>
        public override void OverrideData(EntityComponentData componentData)
        {
            BehaviorData_CommanderSurvive data = componentData as BehaviorData_CommanderSurvive;
            liveTime = data.liveTime;
            isCommanderLeave = data.isCommanderLeave;
            bpitLiveForever = data.bpitLiveForever;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is BehaviorData_CommanderSurvive)
            {
                BehaviorData_CommanderSurvive o = other as BehaviorData_CommanderSurvive;
                this.liveTime = o.liveTime;
                this.bpitLiveForever = o.bpitLiveForever;
                // A null source list makes this list null. Otherwise the existing list is reused,
                // created only when missing, and filled by GameDataExtension.Overwrite.
                if (o.lstLeaveParam == null)
                {
                    this.lstLeaveParam = null;
                }
                else
                {
                    if (this.lstLeaveParam == null)
                        this.lstLeaveParam = new List<EntranceParam>();
                    GameData.GameDataExtension.Overwrite(this.lstLeaveParam, o.lstLeaveParam);
                }
                // isCommanderLeave is copied after the list and, like the other fields, only when
                // other is the same type.
                isCommanderLeave = o.isCommanderLeave;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
