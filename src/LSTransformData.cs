/*
 * Holds the movement and orientation state that the lockstep battle logic keeps for each entity:
 * position, velocity with per-mille speed factors, gravity, ground and air flags, sliding drag and
 * facing. Callers go through properties, and some of them have side effects: a visual callback
 * when facing changes, logging of velocity writes, and clamping of height. The ...InUpdate and
 * prediction setters write fields directly and skip those side effects. GetPhysicsGravity converts
 * gravity to a per-frame value before it is stored. Reset runs both when the entity is taken from
 * the pool and when it is recycled, and OverrideData and Overwrite copy the whole state from
 * another instance.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;
namespace BattleLogic
{
    [Snapshot]
    public class LSTransformData : EntityComponentData
    {
        /// <summary>
        /// 位置。
        /// </summary>
        protected LSVector pos;

        /// <summary>
        /// 缩放大小。
        /// </summary>
        LSVector scale;
        /// <summary>
        /// A float scale multiplier exposed through ScaleRa. Reset sets it back to 1.
        /// </summary>
        float m_fScaleRa = 1f;
        /// <summary>
        /// 旋转角度。
        /// </summary>
        private LSVector rotation;
        
        /// <summary>
        /// 是否朝右。
        /// </summary>
        bool faceRight = true;

        /// <summary>
        /// 朝向模型的朝向
        /// </summary>
        bool faceFront = true;

        /// <summary>
        /// 镜像翻转
        /// </summary>
        bool mirror = false;

        /// <summary>
        /// 模型反转
        /// </summary>
        public bool bflip = false;

        bool matchFace = false;

        public bool dirControl = false;

        /// <summary>
        /// 速度。
        /// </summary>
        protected LSVector vel;

        /// <summary>
        /// key:类型(动作/状态效果)，value:比值，千分数
        /// </summary>
        Dictionary<int, int> velXFactors = new Dictionary<int, int>(); 
        /// <summary>
        /// 动作或状态对移速的缩放
        /// </summary>
        protected int velXRatio = 1000;

        /// <summary>
        /// 动作或状态对跳起来速度的缩放
        /// </summary>
        protected int velYRatio = 1000;

        /// <summary>
        /// 动作或状态对速度的缩放
        /// </summary>
        protected int velZRatio = 1000;

        /// <summary>
        /// 跳跃比值
        /// </summary>
        private int jumpRadio = 1000;

        /// <summary>
        /// 速度比值
        /// </summary>
        private int speedRadio = 1000;

        /// <summary>
        /// 加速度。
        /// </summary>
        LSVector acc;

        /// <summary>
        /// 速度吸附场，就是让实体产生速度的场
        /// </summary>
        protected LSVector velAdsorbField = LSVector.Zero;

        /// <summary>
        /// 是否启用重力。
        /// </summary>
        bool enableGravity = true;

        /// <summary>
        /// 重力大小。
        /// </summary>
        int gravityScale;

        /// <summary>
        /// SetGravity saves the base gravity here so that ResetGravity and ResetGravityInUpdate can
        /// undo any gravity added later by AddGravity.
        /// </summary>
        int oldGravityScale;

        protected LSVector vecNextPos;

        protected LSVector vecOldPos;

        /// <summary>
        /// 身体的地面高度（身体的最低点）
        /// </summary>
        protected long groundHeight = 0;

        /// <summary>
        /// 是否正在滑行。
        /// </summary>
        bool sliding;

        /// <summary>
        /// 大于0时，水平方向产生的阻力。
        /// </summary>
        protected long slideDrag = 0;

        /// <summary>
        /// 空中阻力系数
        /// </summary>
        protected long inAirDrag = 0;

        /// <summary>
        /// 是否水平翻转骨骼
        /// </summary>
        bool reversBone = false;

        /// <summary>
        /// 锁水平方韦移动
        /// </summary>
        bool lock_XMove = false;

        /// <summary>
        /// 大于0时，y方向收到的允许的最大的位移
        /// </summary>
        protected int lock_YHeight = 0;

        /// <summary>
        /// 强制进行与地面的碰撞检测（默认改为跳跃、起跳的时候不进行碰撞检测 而直接走空中）
        /// </summary>
        bool forceCheckOnGround = false;

        /// <summary>
        /// 是否启用地面碰撞
        /// </summary>
        bool enableGroundBlock = true;

        /// <summary>
        /// 是否启用空中墙碰撞
        /// </summary>
        bool enableAirLock = false;

        /// <summary>
        /// 是否悬空
        /// </summary>
        protected bool airStay = false;

        /// <summary>
        /// 悬空时间
        /// </summary>
        protected int airStayTime = 0;

        /// <summary>
        /// 强制锁定原地悬空
        /// </summary>
        protected bool lockPosInAir = false;

        /// <summary>
        /// 在空中
        /// </summary>
        protected bool inAir = false;

        /// <summary>
        /// Reset sets this to 0 and both copy methods carry it over. Nothing else in this class
        /// reads it.
        /// </summary>
        public int nInalScaleRatio;

        /// <summary>
        /// Reset clears this dictionary, and OverrideData refills it entry by entry from the source
        /// instance.
        /// </summary>
        public Dictionary<int, int> scaleFactors = new Dictionary<int, int>();

        public LSVector Pos
        {
            get {
                return pos;
            }
            set {
                pos = value;
            }
        }

        public LSVector Scale
        {
            get {
                return scale;
            }
            set {
                scale = value;
            }
        }

        public float ScaleRa
        {
            get {
                return m_fScaleRa;
            }
            set {
                m_fScaleRa = value;
            }
        }

        public LSVector Rotation
        {
            get {
                return rotation;
            }
            set {
                rotation = value;
            }
        }

        public bool FaceRight
        {
            get {
                return faceRight;
            }
            set {
                // Only a real change of facing does anything, so assigning the current value again
                // fires no callback.
                if (this.faceRight != value)
                {
                    if (this.Parent == this.Parent.EntityWorld.EntitySelf)
                    {
                    }

                    faceRight = value;
                    // The visual is told of the new facing only when a visual with a registered
                    // handler exists and the entity is not under predict control.
                    // SetFaceRightPrediect and Overwrite write the field without this callback.
                    if (Parent != null && Parent.Visual != null && Parent.Visual.OnFaceRightChangeInVisual != null && !Parent.IsInPredictControl())
                        Parent.Visual.OnFaceRightChangeInVisual(this.FaceRight);
                }
            }
        }

        public bool FaceFront
        {
            get {
                return faceFront;
            }
            set {
                faceFront = value;
            }
        }

        public bool Mirror
        {
            get {
                return mirror;
            }
            set {
                mirror = value;
            }
        }

        public bool bFlip
        {
            get {
                return bflip;
            }
            set {
                bflip = value;
            }
        }

        public bool MatchFace
        {
            get {
                return matchFace;
            }
            set {
                matchFace = value;
            }
        }

        public bool DirControl
        {
            get {
                return dirControl;
            }
            set {
                dirControl = value;
            }
        }

        public LSVector Vel
        {
            get {
                return vel;
            }

            set {
                vel = value;
                // Each assignment through this setter goes to the prediction log when
                // PredictPosLog is on, and to the debug log when debug logging is enabled and the
                // game has a DebugLogger. SetVelX, SetVelY and the direct setters change vel
                // without logging.
                if (PredictLogManager.GetInstance().PredictPosLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[vel]:{0}", vel.ToString()));
                }
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("vel:{0}", vel.ToString()), Parent.EntityWorld, GameLogModule.lockstep);
                }
            }
        }

        public void SetVelX(int speedX)
        {
            // The speed is signed by facing. A speedX of 300 gives vel.x 300 when facing right and
            // -300 when facing left. Only the x component changes.
            int speed = FaceRight ? speedX : -speedX;
            vel.x = speed;
        }

        public void SetVelY(long speedY)
        {
            vel.y = speedY;
        }

        /// <summary>
        /// 获取实际速度  方向*值*缩放
        /// </summary>
        public LSVector FinalVel
        {
            get {
                
                // Each component is scaled by its per-mille ratio using integer division. For
                // example, vel.x 2000 with velXRatio 600 gives 2000*600/1000 = 1200. A ratio of
                // 1000 leaves that component unchanged.
                return new LSVector( 
                    vel.x * velXRatio / 1000,
                    vel.y * velYRatio / 1000,
                    vel.z * velZRatio / 1000
                    );
            }
        }

        /// <summary>
        /// 获取速度缩放比值
        /// </summary>
        public int VelXRatio
        {
            get {
                return velXRatio;
            }
        }

        public int VelYRatio
        {
            get {
                return velYRatio;
            }
        }

        public int VelZRatio
        {
            get {
                return velZRatio;
            }
        }

        public int JumpRadio
        {
            get {
                return jumpRadio;
            }
            set {
                jumpRadio = value;
            }
        }

        public int SpeedRadio
        {
            get {
                return speedRadio;
            }
            set {
                speedRadio = value;
            }
        }


        public LSVector Acc
        {
            get {
                return acc;
            }
            set {
                acc = value;
            }
        }

        public LSVector VelAdsorbField
        {
            get {
                return velAdsorbField;
            }
            set {
                this.velAdsorbField = value;
                // The prediction log records the new value when PredictPosLog is on. The debug log
                // line is written only inside that same branch.
                if (PredictLogManager.GetInstance().PredictPosLog)
                {
                    PredictLogManager.GetInstance().AddData(game,Parent,string.Format("[velAdsorbField]:{0}", velAdsorbField.ToString()));
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("velAdsorbField:{0}", velAdsorbField.ToString()), Parent.EntityWorld, GameLogModule.lockstep);
                    }
                }
            }
        }

        public bool EnableGravity
        {
            get {
                return enableGravity;
            }
            set {
                enableGravity = value;
            }
        }

        public int GravityScale
        {
            get {
                return gravityScale;
            }
            set {
                gravityScale = value;
            }
        }

        public int OldGravityScale
        {
            get {
                return oldGravityScale;
            }
            set {
                oldGravityScale = value;
            }
        }

        public LSVector VecNextPos
        {
            get {
                return vecNextPos;
            }
            set {
                this.vecNextPos = value;
            }
        }

        public LSVector OldPosition
        {
            get {
                return this.vecOldPos;
            }
            set {
                this.vecOldPos = value;
            }
        }

        /// <summary>
        /// 获取或设置地面高度 (精度：mm)
        /// </summary>
        public int GroundHeigh
        {
            get {
                // The field is a long but is returned as an int by a plain cast, so values outside
                // the int range do not come back unchanged.
                return (int)this.groundHeight;
            }
            set {
                this.groundHeight = value;
            }
        }

        
        /// <summary>
        /// 是否在滑行
        /// </summary>
        public bool Sliding
        {
            get {
                return sliding;
            }
            set {
                this.sliding = value;
            }
        }

        /// <summary>
        /// 滑行阻力
        /// </summary>
        public long SlideDrag
        {
            get {
                return slideDrag;
            }
            set {
                this.slideDrag = value;
            }
        }

        /// <summary>
        /// 空中阻力
        /// </summary>
        public long InAirDrag
        {
            get { return inAirDrag; }
            set { this.inAirDrag = value; }
        }

        /// <summary>
        /// 开始滑行
        /// </summary>
        /// <param name="drag">阻力系数</param>
        public void StartSliding(long drag)
        {
            this.SlideDrag = drag;
            this.Sliding = true;
        }

        /// <summary>
        /// 停止滑行
        /// </summary>
        public void EndSliding()
        {
            // Ending a slide also zeroes the horizontal velocity (x and z) and clears DirControl.
            // vel.y is kept, so vertical motion continues.
            this.Sliding = false;
            this.vel.x = 0;
            this.vel.z = 0;
            this.DirControl = false;
        }

        /// <summary>
        /// 是否翻骨骼
        /// </summary>
        public bool ReversBone {
            get {
                return this.reversBone;
            }
            set {
                this.reversBone = value;
            }
        }

        /// <summary>
        /// 锁X平面移动
        /// </summary>
        public bool Lock_XMove {
            get {
                return this.lock_XMove;
            }
            set {
                this.lock_XMove = value;
            }
        }
        /// <summary>
        /// 限制Y平面的最高移动
        /// </summary>
        public int Lock_YHeight {
            get {
                return this.lock_YHeight;
            }
            set {
                this.lock_YHeight = value;
                // The new limit takes effect at once only while in the air. With a limit of 500
                // and pos.y at 800, pos.y becomes 500. A limit of 0 or less means no clamping.
                if(inAir)
                {
                    if (this.lock_YHeight > 0 && pos.y > this.lock_YHeight)
                        pos.y = this.lock_YHeight;
                }
                    
            }
        }
        /// <summary>
        /// 强制检查人物是否在地面
        /// </summary>
        public bool ForceCheckOnGround {
            get {
                return this.forceCheckOnGround;
            }
            set {
                this.forceCheckOnGround = value;
            }
        }
        /// <summary>
        /// 碰撞体碰到地面产生的效果
        /// </summary>
        public bool EnableGroundBlock 
        {
            get {
                return this.enableGroundBlock;
            }
            set {
                // Parent must be set, because the entity template is looked up by its TemplateID.
                // If the template has IgnoreEntranceGroundBlock, ground blocking is forced off
                // whatever value is assigned.
                EntityTplData entityTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
                if(entityTplData != null && entityTplData.IgnoreEntranceGroundBlock)
                {
                    enableGroundBlock = false;
                }
                else
                {
                    enableGroundBlock = value;
                }
            }
        }
        /// <summary>
        /// 碰撞体碰到空气墙产生的效果
        /// </summary>
        public bool EnableAirLock 
        {
            get {
                return this.enableAirLock;
            }
            set {
                this.enableAirLock = value;
            }
        }
        /// <summary>
        /// 实体是否悬空
        /// </summary>
        public bool AirStay
        {
            get { return airStay; }
            set { this.airStay = value; }
        }
        /// <summary>
        /// 悬空的时间
        /// </summary>
        public int AirStayTime
        {
            get { return airStayTime; }
            set { this.airStayTime = value; }
        }
        /// <summary>
        /// 是否锁定悬空位置
        /// </summary>
        public bool LockPosInAir
        {
            get { return lockPosInAir; }
            set { this.lockPosInAir = value; }
        }

        public void SetAirStay(bool airStay, bool lockPosInAir = false)
        {
            // Turning air stay on takes effect only when airStayTime is already above 0; otherwise
            // the call changes nothing. Turning it off also zeroes airStayTime and sets
            // lockPosInAir to the argument, which defaults to false.
            if(airStay)
            {
                if (airStayTime > 0)
                {
                    this.airStay = airStay;
                    this.lockPosInAir = lockPosInAir;
                }
            }
            else {
                airStayTime = 0;
                this.airStay = airStay;
                this.lockPosInAir = lockPosInAir;
            }
        }

        /// <summary>
        /// 处于空中
        /// </summary>
        public bool InAir
        {
            get { return this.inAir; }
            set { this.inAir = value; }
        }

        public LSVector ActingOffset
        {
            get { return actingOffset; }
            set { actingOffset = value; }
        }

        public bool InActingOffset
        {
            get { return inActingOffset; }

            set { inActingOffset = value; }
        }

        public LSVector CurveSpeed
        {
            get { return curveSpeed; }
            set { curveSpeed = value; }
        }

        LSVector actingOffset;

        bool inActingOffset;

        LSVector curveSpeed;

        LSVector deadPos;

        public LSVector DeadPos
        {
            get { return deadPos; }
            set { deadPos = value; }
        }

        private int curTransformTime;
        public int CurTransformTime
        { 
            get => curTransformTime;
            set
            {
                curTransformTime = value; 
            } 
        }

        /// <summary>
        /// 设置 速度加成
        /// </summary>
        public void ModifyTransVelXRatio(int modifier, int ratio)
        {
            // Each modifier key holds one entry, so repeating a key replaces its ratio instead of
            // stacking it. The combined velXRatio is recomputed right afterwards.
            if (velXFactors.ContainsKey(modifier))
            {
                velXFactors[modifier] = ratio;
            }
            else {
                velXFactors.Add(modifier, ratio);
            }
            
            RefreshFinalTransVelXRatio();
        }

        /// <summary>
        /// 清理 速度加成
        /// </summary>
        public void ClearTransVelXRatio(int modifyer)
        {
            // Clearing a key that is not present is harmless, and the ratio is still recomputed.
            if(velXFactors.ContainsKey(modifyer))
            {
                velXFactors.Remove(modifyer);
            }

            RefreshFinalTransVelXRatio();
        }

        /// <summary>
        /// 刷新参数
        /// </summary>
        public void RefreshFinalTransVelXRatio()
        {
            // The combined ratio is the product of all per-mille factors, truncated after each
            // step. Factors 500 and 1200 give 1000*500/1000 = 500, then 500*1200/1000 = 600. With
            // no factors the ratio stays 1000. Because each step truncates, inexact divisions can
            // make the result depend on the order in which the dictionary is enumerated.
            velXRatio = 1000;
            var iter = velXFactors.GetEnumerator();
            while(iter.MoveNext())
            {
                velXRatio *= iter.Current.Value;
                velXRatio /= 1000;
            }
        }

        /// <summary>
        /// 根据ls行为对象画的，基础重力是10，看起来会有点大
        /// 经策划验证，可以使用此参数进行放大或缩小
        /// 目前看起来，比物理行业的参数需要放大 1m/s^2
        /// </summary>
        public int GetPhysicsGravity(int g)
        {
            //放大十倍
            Int64 tmp = g * 10;

            //约等于物理规则
            tmp = tmp * LSDefine.PhysicsGravity / 10000 / 10000;
            this.GravityScale = (int)tmp;

            //参考30帧的效果 工作量需要调试技能
            if(LSDefine.LS_FRAME_RATE == 30)
            {
                return this.GravityScale;
            }
            //参考100ZFPS 计算量不变，但是演出体验较差
            else
            {
                this.GravityScale = this.gravityScale * 900 / LSDefine.LS_FRAME_RATE / LSDefine.LS_FRAME_RATE;
                return this.GravityScale;
            }
            
        }

        /// <summary>
        /// 设置重力
        /// </summary>
        public void SetGravity(int g)
        {
            // Stores the converted gravity and keeps it as the base value that ResetGravity
            // returns to.
            this.GravityScale = this.GetPhysicsGravity(g);
            this.OldGravityScale = this.gravityScale;
        }

        /// <summary>
        /// 添加重力
        /// </summary>
        public void AddGravity(int deltaG)
        {
            // The getter is read before GetPhysicsGravity runs, so the final value is the previous
            // scale plus the converted delta, even though GetPhysicsGravity writes GravityScale
            // along the way. OldGravityScale is left as it is, so ResetGravity removes all gravity
            // added this way.
            this.GravityScale += this.GetPhysicsGravity(deltaG);
        }

        /// <summary>
        /// 重置重力
        /// </summary>
        public void ResetGravity()
        {
            this.GravityScale = this.oldGravityScale;
        }

        public override void Init(LSGame game, LSEntity parent)
        {
            base.Init(game, parent);
        }

        public void InitData(object param)
        {
            forceCheckOnGround = false;

            // A template ID of 0 skips the template lookup and leaves gravity untouched by this
            // call. forceCheckOnGround is cleared before this check, so it is reset in either
            // case.
            if (this.Parent != null && this.Parent.TemplateID == 0)
                return;

            var tplData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            this.ReversBone = tplData.bReverseBone;
            this.SetGravity(LSDefine.GravityDef);
        }

        public override void InitOnGetFromPool(object param)
        {
            // Both taking from the pool and recycling call Reset, so an entity leaves and enters
            // the pool in the same state.
            Reset();
        }

        void Reset()
        {
            // Restores facing, scale, rotation, gravity, air and ground flags and the acting
            // offset. Position, velocity, speed factors and ratios, drag, sliding and groundHeight
            // keep their values.
            forceCheckOnGround = false;
            // Gravity is restored before the template lookup, so it is reset even when no template
            // is found.
            SetGravity(LSDefine.GravityDef);
            var tplData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            if (tplData != null)
                reversBone = tplData.bReverseBone;
            lock_YHeight = 0;
            enableGroundBlock = true;
            enableAirLock = false;

            inAir = false;
            airStay = false;
            airStayTime = 0;
            lockPosInAir = false;

            actingOffset = LSVector.Zero;
            InActingOffset = false;

            rotation = LSVector.Zero;
            scale = LSVector.One;
            m_fScaleRa = 1;
            faceRight = true;
            faceFront = true;
            mirror = false;
            bFlip = false;
            matchFace = false;
            dirControl = false;

            curTransformTime = 0;

            nInalScaleRatio = 0;
            scaleFactors.Clear();
        }

        public override void ResetOnRecycleByPool()
        {
            Reset();
        }

        public void SetAirStayTimeInUpdate(int _airStayTime)
        {
            // This and the following ...InUpdate setters write fields directly and skip the
            // property logic: there is no SetAirStay guard, no velocity logging and no
            // ground-block template check.
            airStayTime = _airStayTime;
        }

        public void SetAirStayInUpdate(bool _airStay)
        {
            airStay = _airStay;
        }

        public void SetInAirInUpdate(bool _inAir)
        {
            inAir = _inAir;
        }

        public void SetLockPosInAirInUpdate(bool _lockPosInAir)
        {
            lockPosInAir = _lockPosInAir;
        }

        public void SetSlidingInUpdate(bool _sliding)
        {
            sliding = _sliding;
        }

        public void SetInAirDragInUpdate(int _inAirDrag)
        {
            inAirDrag = _inAirDrag;
        }

        public void SetActingOffsetInUpdate(LSVector _actingOffset)
        {
            actingOffset = _actingOffset;
        }

        public void SetCurveSpeedOffsetInUpdate(LSVector _curveSpeed)
        {
            curveSpeed = _curveSpeed;
        }
        /// <summary>
        /// 不同步场景里自己的预测运算结果
        /// </summary>
        public void SetVelOnPredict(LSVector _vel)
        {
            // Writes vel without the logging that the Vel setter does.
            vel = _vel;
        }
        public void SetPosByPredict(LSVector _pos)
        {
            pos = _pos;
        }

        public void SetVelForceFieldInUpdate(LSVector _velForceField)
        {
            velAdsorbField = _velForceField;
        }

        public void SetGroundHeightInUpdate(int _groundHeight)
        {
            groundHeight = _groundHeight;
        }

        public void ResetGravityInUpdate()
        {
            gravityScale = oldGravityScale;
        }

        public void SetVelYInUpdate(int speedY)
        {
            vel.y = speedY;
        }

        public void SetFaceRightPrediect(bool _faceRight)
        {
            // Sets the facing without the visual callback that the FaceRight setter fires.
            faceRight = _faceRight;
        }

        public override void OverrideData(EntityComponentData entityData)
        {
            var data = entityData as LSTransformData;
            pos = data.pos;
            scale = data.scale;
            m_fScaleRa = data.m_fScaleRa;
            rotation = data.rotation;

            vel = data.vel;
            // Facing goes through the FaceRight property, so the visual callback fires here when
            // the copied facing differs from the current one.
            FaceRight = data.faceRight;
            faceFront = data.faceFront;
            mirror = data.mirror;
            bflip = data.bflip;
            matchFace = data.matchFace;
            dirControl = data.dirControl;
            // velXRatio is copied as stored, not recomputed from the copied factors.
            velXRatio = data.velXRatio;
            // The speed factors and scaleFactors are rebuilt entry by entry, so this instance
            // keeps its own dictionaries instead of sharing the source's.
            velXFactors.Clear();
            foreach (var pair in data.velXFactors)
            {
                velXFactors.Add(pair.Key, pair.Value);
            }
            velZRatio = data.velZRatio;
            velYRatio = data.velYRatio;
            jumpRadio = data.jumpRadio;
            speedRadio = data.speedRadio;
            acc = data.acc;
            velAdsorbField = data.velAdsorbField;
            enableGravity = data.enableGravity;
            gravityScale = data.gravityScale;
            oldGravityScale = data.oldGravityScale;
            vecOldPos = data.vecOldPos;


            groundHeight = data.groundHeight;
            sliding = data.sliding;
            slideDrag = data.slideDrag;
            inAirDrag = data.inAirDrag;
            reversBone = data.reversBone;
            lock_XMove = data.lock_XMove;
            lock_YHeight = data.lock_YHeight;
            forceCheckOnGround = data.forceCheckOnGround;
            enableGroundBlock = data.enableGroundBlock;
            enableAirLock = data.enableAirLock;
            airStay = data.airStay;
            airStayTime = data.airStayTime;
            lockPosInAir = data.lockPosInAir;
            actingOffset = data.actingOffset;
            inActingOffset = data.inActingOffset;
            curveSpeed = data.curveSpeed;
            deadPos = data.deadPos;
            vecNextPos = data.vecNextPos;              
            OldPosition = data.OldPosition;
            curTransformTime = data.curTransformTime;
            inAir = data.inAir;
            nInalScaleRatio = data.nInalScaleRatio;
            scaleFactors.Clear();
            foreach (var pair in data.scaleFactors)
            {
                scaleFactors.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Unlike OverrideData, this copy writes facing straight to the field, so no visual
        /// callback fires. Vector fields go through LSVector.Overwrite, and a null source
        /// dictionary makes the matching dictionary here null. Afterwards the copy continues in
        /// base.Overwrite and then Overwrite_Custom.
        /// </summary>
        public override void Overwrite(EntityComponentData other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSTransformData)
            {
                var data = other as LSTransformData;
                pos = pos.Overwrite(data.pos);
                scale = scale.Overwrite(data.scale);
                m_fScaleRa = data.m_fScaleRa;
                rotation = rotation.Overwrite(data.rotation);
                faceRight = data.faceRight;
                faceFront = data.faceFront;
                mirror = data.mirror;
                bflip = data.bflip;
                matchFace = data.matchFace;
                dirControl = data.dirControl;
                vel = vel.Overwrite(data.vel);
                // A null source dictionary makes this one null. Otherwise this one is created when
                // missing and filled through the dictionary Overwrite extension.
                if (data.velXFactors == null) { velXFactors = null; }
                else { if (velXFactors == null) velXFactors = new Dictionary<int, int>(); velXFactors.Overwrite(data.velXFactors); }
                velXRatio = data.velXRatio;
                velYRatio = data.velYRatio;
                velZRatio = data.velZRatio;
                jumpRadio = data.jumpRadio;
                speedRadio = data.speedRadio;
                acc = acc.Overwrite(data.acc);
                velAdsorbField = velAdsorbField.Overwrite(data.velAdsorbField);
                enableGravity = data.enableGravity;
                gravityScale = data.gravityScale;
                oldGravityScale = data.oldGravityScale;
                vecNextPos = vecNextPos.Overwrite(data.vecNextPos);
                vecOldPos = vecOldPos.Overwrite(data.vecOldPos);
                groundHeight = data.groundHeight;
                sliding = data.sliding;
                slideDrag = data.slideDrag;
                inAirDrag = data.inAirDrag;
                reversBone = data.reversBone;
                lock_XMove = data.lock_XMove;
                lock_YHeight = data.lock_YHeight;
                forceCheckOnGround = data.forceCheckOnGround;
                enableGroundBlock = data.enableGroundBlock;
                enableAirLock = data.enableAirLock;
                airStay = data.airStay;
                airStayTime = data.airStayTime;
                lockPosInAir = data.lockPosInAir;
                inAir = data.inAir;
                actingOffset = actingOffset.Overwrite(data.actingOffset);
                inActingOffset = data.inActingOffset;
                curveSpeed = curveSpeed.Overwrite(data.curveSpeed);
                deadPos = deadPos.Overwrite(data.deadPos);
                curTransformTime = data.curTransformTime;
                nInalScaleRatio = data.nInalScaleRatio;
                if (data.scaleFactors == null) { scaleFactors = null; }
                else { if (scaleFactors == null) scaleFactors = new Dictionary<int, int>(); scaleFactors.Overwrite(data.scaleFactors); }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
