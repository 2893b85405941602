/*
 * Holds per-skill state for a set of skill abilities. Each is an LSSkillAbilityData subclass that
 * stores a frame event from the act template plus the counters and flags that drive it. Starter
 * methods such as SetData, PerfectDodgeBegin, StartInvisible and ShowWarningEffect store the event
 * and set IsToStart, which through the base setter also clears IsToClear and IsToDoOnSkillEnd.
 * Reset returns an instance to its empty state for reuse, and OverrideData copies another
 * instance's values into this one. Most classes override Overwrite to copy their own fields from a
 * matching instance, then call base.Overwrite and then Overwrite_Custom. AbilityData_WarningEffect
 * carries no [Snapshot] attribute and relies on the inherited copy methods.
 */
using DeepCopy;
using GameData;
using static GameData.XplActTemplate.StructActTemplate.FrameData;
using static GameData.XplActTemplate.StructActTemplate.FrameData.Event;
using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// Keeps a KeepSprintToTarget event, its duration converted to frames, and the LSEntity held in
    /// Target_KeepSprint.
    /// </summary>
    [Snapshot]
    public class AbilityData_TrackTarget : LSSkillAbilityData
    {
        /// <summary>
        /// 当前技能帧事件
        /// </summary>
        public KeepSprintToTarget keepSprintToTarget;

        /// <summary>
        /// 持续时间
        /// </summary>
        private long nKeepSprintToTargetTime;

        /// <summary>
        /// 指定目标
        /// </summary>
        public LSEntity Target_KeepSprint;
        /// <summary>
        /// Exposes the frame count that SetData computes; the setter writes the field with no other
        /// effect.
        /// </summary>
        public long KeepSprintToTargetTime { get => nKeepSprintToTargetTime; set => nKeepSprintToTargetTime = value; }
        /// <summary>
        /// Clears the event, duration and target, and lowers IsToStart and IsToClear; base.Reset is
        /// not called, so IsToDoOnSkillEnd keeps whatever value it had.
        /// </summary>
        public override void Reset()
        {
            keepSprintToTarget = null;
            IsToStart = false;
            IsToClear = false;
            nKeepSprintToTargetTime = 0;
            Target_KeepSprint = null;
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            // componentData must be an AbilityData_TrackTarget, since the as-cast yields null
            // otherwise and the next field read throws. Target_KeepSprint is not copied on this
            // path; only Overwrite carries it.
            AbilityData_TrackTarget data = componentData as AbilityData_TrackTarget;
            keepSprintToTarget = data.keepSprintToTarget; ;
            // IsToStart goes through the base setter, which clears IsToClear and IsToDoOnSkillEnd
            // when true. IsToClear is copied right after, so it ends equal to the source.
            // IsToDoOnSkillEnd, which base.OverrideData copied just above, ends false whenever the
            // source's IsToStart is true, even if the source had it set.
            IsToStart = data.IsToStart;
            IsToClear = data.IsToClear;
            nKeepSprintToTargetTime = data.nKeepSprintToTargetTime;
        }
        /// <summary>
        /// data must be non-null because its duration is read. Setting IsToStart also clears the
        /// base IsToClear and IsToDoOnSkillEnd flags. The duration is multiplied by LS_FRAME_RATE
        /// before dividing by LS_THOUSAND_RATE, so integer truncation happens once, at the end.
        /// </summary>
        public void SetData(KeepSprintToTarget data)
        {
            keepSprintToTarget = data;
            IsToStart = true;
            nKeepSprintToTargetTime = data.m_nDuration * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE;
        }
        public override void Overwrite(EntityComponentData other)
        {
            // When LSBase.HasOverwrite reports this instance, the method returns without touching
            // any field and without calling base.Overwrite or Overwrite_Custom.
            if (LSBase.HasOverwrite(this))
                return;
            // This class's own fields are copied only when other is the same type; base.Overwrite
            // is then called for the inherited part.
            if (other is AbilityData_TrackTarget)
            {
                AbilityData_TrackTarget data = other as AbilityData_TrackTarget;
                keepSprintToTarget = data.keepSprintToTarget;
                nKeepSprintToTargetTime = data.nKeepSprintToTargetTime;
                // The entity reference is not copied directly: SnapshotHelper.Overwrite_LSEntity
                // receives the current and source values, and its result replaces the field.
                Target_KeepSprint = SnapshotHelper.Overwrite_LSEntity(Target_KeepSprint, data.Target_KeepSprint);
            }
            // The inherited fields are handled after this type's own fields, and Overwrite_Custom
            // runs last.
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Keeps a SprintToTarget event and a duration counter. There is no SetData here, so
    /// SprintToTargetTime changes only through its setter, Reset or the two copy methods.
    /// </summary>
    [Snapshot]
    public class AbilityData_SprintToTarget : LSSkillAbilityData
    {
        /// <summary>
        /// 冲锋跳跃指令
        /// </summary>
        public SprintToTarget sprintToTarget;

        /// <summary>
        /// 持续时间
        /// </summary>
        private long nSprintToTargetTime;
        
        public long SprintToTargetTime { get => nSprintToTargetTime; set => nSprintToTargetTime = value; }
        public override void Reset()
        {
            sprintToTarget = null;
            IsToStart = false;
            IsToClear = false;
            nSprintToTargetTime = 0;
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_SprintToTarget data = componentData as AbilityData_SprintToTarget;
            sprintToTarget = data.sprintToTarget; ;
            // Same order as in AbilityData_TrackTarget: IsToStart is set before IsToClear, so the
            // copied IsToClear stands.
            IsToStart = data.IsToStart;
            IsToClear = data.IsToClear;
            nSprintToTargetTime = data.nSprintToTargetTime;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_SprintToTarget)
            {
                AbilityData_SprintToTarget data = other as AbilityData_SprintToTarget;
                sprintToTarget = data.sprintToTarget;
                nSprintToTargetTime = data.nSprintToTargetTime;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Tracks one missile's progress: whether flight began and ended, whether it hit, and a wait
    /// window whose length is WaitMissileHitTime and whose running count is CurWaitHitTime.
    /// </summary>
    [Snapshot]
    public class AbilityData_WaitForMissileHit : LSSkillAbilityData
    {
        /// <summary>
        /// 是否命中了该目标
        /// </summary>
        private bool m_bMissileHitTarget = false;
        public int CurWaitHitTime { get => nCurWaitHitTime; set => nCurWaitHitTime = value; }
        public bool MissileHitTarget { get => m_bMissileHitTarget; set => m_bMissileHitTarget = value; }
        public bool MissleFlyBegin { get => bMissleFlyBegin; set => bMissleFlyBegin = value; }
        public bool MissileFlyEnd { get => m_bMissileFlyEnd; set => m_bMissileFlyEnd = value; }
        public bool NeedWaitMissileHit { get => bNeedWaitMissileHit; set => bNeedWaitMissileHit = value; }
        public int WaitMissileHitTime { get => nWaitMissileHitTime; set => nWaitMissileHitTime = value; }

        /// <summary>
        /// 判断技能飞行是否开始
        /// </summary>
        private bool bMissleFlyBegin = false;

        /// <summary>
        /// 技能是否飞行结束
        /// </summary>
        private bool m_bMissileFlyEnd = false;

        /// <summary>
        /// 等待单发飞行直线射击命中结果  在MissileDamage的WaitMissileHit事件中开启
        /// </summary>
        private bool bNeedWaitMissileHit = false;

        /// <summary>
        /// 等待单发飞行直线射击命中结果的总时间
        /// </summary>
        private int nWaitMissileHitTime = 0;

        /// <summary>
        /// 当前等待单发飞行直线射击命中结果的时间计时
        /// </summary>
        private int nCurWaitHitTime = 0;

        /// <summary>
        /// Goes through the properties, which have no side effects here, so this equals clearing
        /// the fields; base.Reset is not called, so IsToDoOnSkillEnd is left alone.
        /// </summary>
        public override void Reset()
        {
            MissileHitTarget = false;
            MissleFlyBegin = false;
            MissileFlyEnd = false;
            NeedWaitMissileHit = false;
            WaitMissileHitTime = 0;
            CurWaitHitTime = 0;
            IsToStart = false;
            IsToClear = false;
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_WaitForMissileHit data = componentData as AbilityData_WaitForMissileHit;
            MissileHitTarget = data.MissileHitTarget;
            MissleFlyBegin = data.MissleFlyBegin;
            MissileFlyEnd = data.MissileFlyEnd;
            NeedWaitMissileHit = data.NeedWaitMissileHit;
            WaitMissileHitTime = data.WaitMissileHitTime;
            CurWaitHitTime = data.CurWaitHitTime;
            IsToStart = data.IsToStart;
            IsToClear = data.IsToClear;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_WaitForMissileHit)
            {
                AbilityData_WaitForMissileHit data = other as AbilityData_WaitForMissileHit;
                // Copies the private fields directly; these are the same values OverrideData reads
                // through the properties.
                m_bMissileHitTarget = data.m_bMissileHitTarget;
                bMissleFlyBegin = data.bMissleFlyBegin;
                m_bMissileFlyEnd = data.m_bMissileFlyEnd;
                bNeedWaitMissileHit = data.bNeedWaitMissileHit;
                nWaitMissileHitTime = data.nWaitMissileHitTime;
                nCurWaitHitTime = data.nCurWaitHitTime;
                
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Holds directional input state for a skill: the DirControlInput event with a time counter
    /// tied to it, a face lock with its vector, an attack step, and the latest input direction with
    /// a flag for whether one was given.
    /// </summary>
    [Snapshot]
    public class AbilityData_ControlInput : LSSkillAbilityData
    {
        private DirControlInput dirControlInput = null;
        private int dirControlTime = 0;
        private bool isLockFace = false;
        private LSVector lockVector = LSVector.Zero;
        private int dirControlAttackStep = 0;
        private LSVector inputDir = LSVector.Zero;
        private bool isHaveInputDir = false;

        /// <summary>
        /// Assigning any value, null included, restarts DirControlTime at 0, so a newly set event
        /// always begins its count from zero.
        /// </summary>
        public DirControlInput DirControlInput
        {
            get
            {
                return dirControlInput;
            }
            set
            {
                dirControlInput = value;
                dirControlTime = 0;
            }
        }

        public int DirControlTime
        {
            get
            {
                return dirControlTime;
            }
            set
            {
                dirControlTime = value;
            }
        }

        public bool IsLockFace
        {
            get
            {
                return isLockFace;
            }
            set
            {
                isLockFace = value;
            }
        }

        public LSVector LockVector
        {
            get
            {
                return lockVector;
            }
            set
            {
                lockVector = value;
            }
        }

        public int DirControlAttackStep
        {
            get
            {
                return dirControlAttackStep;
            }
            set
            {
                dirControlAttackStep = value;
            }
        }

        /// <summary>
        /// 输入方向
        /// </summary>
        public LSVector InputDir
        {
            get
            {
                return inputDir;
            }
            // Setting InputDir marks IsHaveInputDir true, even for a zero vector; lowering the
            // flag needs an explicit IsHaveInputDir = false.
            set
            {
                inputDir = value;
                isHaveInputDir = true;
            }
        }

        /// <summary>
        /// 是否输入了方向
        /// </summary>
        public bool IsHaveInputDir
        {
            get
            {
                return isHaveInputDir;
            }
            set
            {
                isHaveInputDir = value;
            }
        }

        /// <summary>
        /// inputDir is written to the field, bypassing the InputDir setter, so the flag is not
        /// raised; IsHaveInputDir is then lowered explicitly. base.Reset is not called.
        /// </summary>
        public override void Reset()
        {
            dirControlInput = null;
            dirControlTime = 0;
            isLockFace = false;
            lockVector = LSVector.Zero;
            dirControlAttackStep = 0;
            inputDir = LSVector.Zero;
            IsHaveInputDir = false;
            IsToStart = false;
            IsToClear = false;
        }
        /// <summary>
        /// Assigning DirControlInput null already zeroes DirControlTime through its setter. The
        /// parent entity's transform then has DirControl turned off, and SetVelAndDir is called
        /// with LSVector.Zero and false.
        /// </summary>
        public void DirControlInputEnd()
        {
            DirControlInput = null;
            DirControlTime = 0;

            var transform = Parent.Transform;
            transform.DirControl = false;
            transform.SetVelAndDir(LSVector.Zero, false);
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_ControlInput data = componentData as AbilityData_ControlInput;
            this.dirControlInput = data.dirControlInput;
            dirControlTime = data.dirControlTime;
            isLockFace = data.isLockFace;
            lockVector = data.lockVector;
            dirControlAttackStep = data.dirControlAttackStep;
            // inputDir is copied as a field so that the source's IsHaveInputDir, copied next,
            // decides the flag instead of the setter forcing it true.
            inputDir = data.inputDir;
            IsHaveInputDir = data.IsHaveInputDir;
            IsToStart = data.IsToStart;
            IsToClear = data.IsToClear;
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_ControlInput)
            {
                AbilityData_ControlInput data = other as AbilityData_ControlInput;
                this.dirControlInput = data.dirControlInput;
                dirControlTime = data.dirControlTime;
                isLockFace = data.isLockFace;
                // LSVector fields are merged through Overwrite on the current vector with the
                // source vector, and the returned value is stored, unlike the plain assignments of
                // the other fields.
                lockVector = lockVector.Overwrite(data.lockVector);
                dirControlAttackStep = data.dirControlAttackStep;
                inputDir = inputDir.Overwrite(data.inputDir);
                isHaveInputDir = data.isHaveInputDir;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Tracks a combo window: the WaitNextAct event, whether a next action is awaited, whether the
    /// current action must finish first, and a key-press flag.
    /// </summary>
    [Snapshot]
    public class AbilityData_WaitNextAct : LSSkillAbilityData
    {
        /// <summary>
        /// 等待下一个连击指令
        /// </summary>
        private bool waitNextAction = false;
        /// <summary>
        /// 等待当前指令结束
        /// </summary>
        private bool waitCurActionEnd = false;
        private bool m_PressKeyDown = false;
        private WaitNextAct curWaitNextActData = null;
        public bool WaitNextAction
        {
            get { return waitNextAction; }
            set { waitNextAction = value; }
        }

        public bool WaitCurActionEnd
        {
            get { return waitCurActionEnd; }
            set { waitCurActionEnd = value; }
        }
        public WaitNextAct CurWaitNextActData { get => curWaitNextActData; set => curWaitNextActData = value; }
        public bool PressKeyDown { get => m_PressKeyDown; set => m_PressKeyDown = value; }

        /// <summary>
        /// 等待下一个连击指令
        /// </summary>
        public void OnWaitNextAct(GameData.XplActTemplate.StructActTemplate.FrameData.Event.WaitNextAct waitNextAct)
        {
            // The owner's LSSkillLogicComponent supplies the running skill. With no baseSkill, or
            // while it is in cooldown, the call returns before touching any state, so an earlier
            // window stays as it was.
            LSSkillLogicComponent SkillLogicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
            if (SkillLogicComponent.baseSkill == null || SkillLogicComponent.baseSkill.IsInCD) return;
            curWaitNextActData = waitNextAct;
            if (waitNextAct == null)
                LSLog.LogError("CurWaitNextActData is null");
            waitNextAction = true;
            // waitNextAction is true from here on whichever way m_bWaitCurActionEnd goes; that
            // flag only decides whether OnWaitNextActEnd keeps the data.
            waitCurActionEnd = waitNextAct.m_bWaitCurActionEnd;
            if (waitCurActionEnd)
            {
                waitNextAction = true;
            }
            // A positive m_nWaitNextPressKeyCD starts a trick cooldown of that length on the
            // skill; zero or a negative value starts none.
            if (SkillLogicComponent.baseSkill != null && curWaitNextActData.m_nWaitNextPressKeyCD > 0)
                SkillLogicComponent.baseSkill.StartTrickSkillCoolDown(curWaitNextActData.m_nWaitNextPressKeyCD);            
            // Once the window state is set, ShowLSSkillPressKeys is sent to the entity's own
            // logic.
            Parent.ProcessMsg(LSMsgTypeId.ShowLSSkillPressKeys, MsgDispatchDir.ToSelfLogic);
        }

        /// <summary>
        /// 技能动作结束
        /// </summary>
        public void OnWaitNextActEnd()
        {
            //等待当前指令结束动作播放完毕(比如华雷萨的250的动作)
            if (waitCurActionEnd)
            {
                //不清空当前WaitAct数据，等待被下一次WaitNextAct覆盖时候播放
            }
            else
            {
                // Without the wait-for-current-action flag the window closes at once: the event is
                // dropped and no next action is awaited.
                curWaitNextActData = null;
                waitNextAction = false;
            }
        }
        public override void Reset()
        {
            waitNextAction = false;
            WaitCurActionEnd = false;
            IsToStart = false;
            IsToClear = false;
            PressKeyDown = false;
            curWaitNextActData = null;
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_WaitNextAct data = componentData as AbilityData_WaitNextAct;
            CurWaitNextActData = data.CurWaitNextActData;
            WaitCurActionEnd = data.WaitCurActionEnd;
            IsToStart = data.IsToStart;
            IsToClear = data.IsToClear;
            PressKeyDown = data.PressKeyDown;
            waitNextAction = data.waitNextAction;
            
        }

        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_WaitNextAct)
            {
                AbilityData_WaitNextAct data = other as AbilityData_WaitNextAct;
                waitNextAction = data.waitNextAction;
                waitCurActionEnd = data.waitCurActionEnd;
                m_PressKeyDown = data.m_PressKeyDown;
                curWaitNextActData = data.curWaitNextActData;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Holds a flash effect's state: the FlashParamData in use, the total vanish time, whether
    /// flashing is on, and a render flag.
    /// </summary>
    [Snapshot]
    public class AbilityData_Flash : LSSkillAbilityData
    {
        /// <summary>
        /// 闪现闪的总时长
        /// </summary>
        protected int vanishTime = 0;
        /// <summary>
        /// 闪现闪的频率
        /// </summary>
        public static readonly int flashFreq = LSDefine.LS_FRAME_RATE / 15;
        /// <summary>
        /// 是否正在闪现中
        /// </summary>
        protected bool m_bFlash = false;
        /// <summary>
        /// 当前闪现参数
        /// </summary>
        protected FlashParamData curParamFlash;
        /// <summary>
        /// bRender starts true on a new instance, but Reset sets it false.
        /// </summary>
        private bool bRender = true;

        public FlashParamData CurParamFlash
        {
            get
            {
                return curParamFlash;
            }
            set
            {
                curParamFlash = value;
            }
        }

        public int VanishTime
        {
            get
            {
                return vanishTime;
            }
            set
            {
                vanishTime = value;
            }
        }

        public bool IsFlashing
        {
            get
            {
                return m_bFlash;
            }
            set
            {
                m_bFlash = value;
            }
        }
        public bool IsRender
        {
            get
            {
                return bRender;
            }
            set
            {
                bRender = value;
            }
        }
        /// <summary>
        /// The base flags IsToStart, IsToClear and IsToDoOnSkillEnd are not touched here.
        /// </summary>
        public override void Reset()
        {
            curParamFlash = null;
            vanishTime = 0;
            m_bFlash = false;
            bRender = false;
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_Flash data = componentData as AbilityData_Flash;
            curParamFlash = data.curParamFlash;
            vanishTime = data.vanishTime;
            m_bFlash = data.m_bFlash;
            bRender = data.bRender;
        }
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_Flash)
            {
                AbilityData_Flash data = other as AbilityData_Flash;
                curParamFlash = data.curParamFlash;
                vanishTime = data.vanishTime;
                m_bFlash = data.m_bFlash;
                bRender = data.bRender;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Tracks a perfect-dodge window: the PerfectDodgeBegin event, flags for the active window, a
    /// perfect trigger and a normal trigger, and the attacker as both an id and an entity.
    /// </summary>
    [Snapshot]
    public class AbilityData_PerfectDodge : LSSkillAbilityData
    {
        public PerfectDodgeBegin PerfectDodgeData;
        public bool IsPerfectDodgeStart { get => perfectDodgeStart; set => perfectDodgeStart = value; }
        public bool IsToTriggerPerfect { get => isToTriggerPerfect; set => isToTriggerPerfect = value; }
        public bool CanTriggerActing { get => canTriggerActing; set => canTriggerActing = value; }
        public bool IsToTriggerActing { get => isToTriggerActing; set => isToTriggerActing = value; }
        public long AttackerId { get => attackerId; set => attackerId = value; }
        /// <summary>
        /// 完美闪避激活中
        /// </summary>
        private bool perfectDodgeStart = false;
        /// <summary>
        /// 是否触发完美闪避
        /// </summary>
        private bool isToTriggerPerfect = false;
        /// <summary>
        /// 判定常规闪避
        /// </summary>
        private bool canTriggerActing = false;
        private bool isToTriggerActing = false;
        /// <summary>
        /// 攻击者(攻击者视角，用于区分玩家视角)
        /// </summary>
        private long attackerId = 0;
        /// <summary>
        /// attackOwner is carried only by Overwrite, through SnapshotHelper; Reset and OverrideData
        /// leave it unchanged.
        /// </summary>
        public LSEntity attackOwner;
        
        public override void Reset()
        {
            // base.Reset clears all three base flags, IsToDoOnSkillEnd included, before this class
            // clears its own fields.
            base.Reset();
            PerfectDodgeData = null;
            perfectDodgeStart = false;
            canTriggerActing = false;
            isToTriggerPerfect = false;
            isToTriggerActing = false;
            attackerId = 0;
        }
        /// <summary>
        /// Stores the event and sets IsToStart, which also clears IsToClear and IsToDoOnSkillEnd.
        /// It marks the window active and drops any earlier perfect trigger, while
        /// canTriggerActing, isToTriggerActing and attackerId keep their values.
        /// </summary>
        public void PerfectDodgeBegin(PerfectDodgeBegin perfectDodgeBegin)
        {
            PerfectDodgeData = perfectDodgeBegin;
            IsToStart = true;
            perfectDodgeStart = true;
            isToTriggerPerfect = false;
            
        }
        /// <summary>
        /// Only IsToClear is raised; perfectDodgeStart and the stored event remain until Reset, a
        /// copy, or the next PerfectDodgeBegin.
        /// </summary>
        public void PerfectDodgeEnd()
        {
            IsToClear = true;
            
        }
        public override void OverrideData(EntityComponentData componentData)
        {
            base.OverrideData(componentData);
            AbilityData_PerfectDodge data = componentData as AbilityData_PerfectDodge;
            PerfectDodgeData = data.PerfectDodgeData;
            perfectDodgeStart = data.perfectDodgeStart;
            canTriggerActing = data.CanTriggerActing;
            isToTriggerPerfect = data.isToTriggerPerfect;
            isToTriggerActing = data.isToTriggerActing;
            attackerId = data.attackerId;            
        }
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_PerfectDodge)
            {
                AbilityData_PerfectDodge data = other as AbilityData_PerfectDodge;
                PerfectDodgeData = data.PerfectDodgeData;
                perfectDodgeStart = data.perfectDodgeStart;
                isToTriggerPerfect = data.isToTriggerPerfect;
                canTriggerActing = data.canTriggerActing;
                isToTriggerActing = data.isToTriggerActing;
                attackerId = data.attackerId;
                attackOwner = SnapshotHelper.Overwrite_LSEntity(attackOwner, data.attackOwner);
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Holds an InvisibleData to apply. OverrideData is not overridden, so that path copies only
    /// the base flags, and invisibleData moves only through Overwrite.
    /// </summary>
    [Snapshot]
    public class AbilityData_Invisible : LSSkillAbilityData
    {
        public InvisibleData invisibleData;
        public override void Reset()
        {
            invisibleData = null;
            IsToStart = false;
            IsToClear = false;
        }
        /// <summary>
        /// A null argument is ignored entirely: neither IsToStart nor the stored data changes.
        /// </summary>
        public void StartInvisible(InvisibleData data)
        {
            if (data != null)
            {
                IsToStart = true;
                invisibleData = data;
            }
        }
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            if (other is AbilityData_Invisible)
            {
                AbilityData_Invisible data = other as AbilityData_Invisible;
                invisibleData = data.invisibleData;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }

    /// <summary>
    /// Stores a WarningEffect frame event and an LSWarningEffect reference. With no Overwrite or
    /// OverrideData of its own, copying through the inherited methods carries only the base flags.
    /// </summary>
    public class AbilityData_WarningEffect : LSSkillAbilityData
    {
        /// <summary>
        /// 帧警告特效数据
        /// </summary>
        public WarningEffect frameWarningEffect;

        public LSWarningEffect WarningEffect = null;
        public override void Reset()
        {
            WarningEffect = null;
            frameWarningEffect = null;
            IsToStart = false;
            IsToClear = false;
        }
        /// <summary>
        /// A null event is ignored; otherwise IsToStart is set and the event is stored. The
        /// LSWarningEffect field is not assigned here.
        /// </summary>
        public void ShowWarningEffect(WarningEffect warningEffect)
        {
            if (warningEffect != null)
            { 
                IsToStart = true;
                frameWarningEffect = warningEffect;
            }
        }
    }
}
