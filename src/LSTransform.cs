/*
 * Moves, turns and scales one battle entity in the logic layer, keeping all of its state in the
 * parent entity's LSTransformData. Most properties read and write that data, and Pos, Scale and
 * Rotation also push their values to the parent's Visual when one exists. Each Update adds the
 * model's TRANSFORM speed factor to CurTransformTime and runs UpdatePosition once a full 1000 has
 * built up. UpdatePosition turns acceleration, gravity, sliding drag and air drag into velocity,
 * adds one-tick offsets and the adsorb field, and tests ground blocking through GroundPickManager.
 * It then handles landing and syncs the Visual. Model scale is kept as per-modifier ratios in base
 * 10000, which RefreshEntityScale multiplies into nInalScaleRatio and passes on to buffs, the HUD,
 * the model box and the Visual.
 */
using UnityEngine;
using System.Collections.Generic;

using GameData;

namespace BattleLogic 
{
    [DeepCopy.Snapshot]
    public class LSTransform : LSLogicComponent {
        #region 属性字段，绕开deepcopy
        /// <summary>
        /// The snapshot attribute leaves this cached reference out of snapshots, and the getter
        /// below fills it from Parent again whenever it is null.
        /// </summary>
        [ DeepCopy.IgnoreSnapshot ]
        private LSTransformData m_lsTransformData;

        /// <summary>
        /// Every property and method of the class goes through this getter, so once the reference
        /// is cached they all share the parent's LSTransformData instance.
        /// </summary>
        public LSTransformData lsTransformData {
            get {
                if (m_lsTransformData == null) {
                    m_lsTransformData = Parent.GetEntityComponentData<LSTransformData>( ComponentDataType.LSTransformData);
                }
                return m_lsTransformData;
            }
        }

        public LSVector Pos{
            get{
                return lsTransformData.Pos;
            }
        }
        /// <summary>
        /// localpos的都是逻辑层的坐标
        /// </summary>
        /// <param name="pos"></param>
        public void SetPos(LSVector pos, bool bLerpMove = true)
        {
            // Stores the position and remembers the lerp flag. With a Visual, a non-prediction
            // entity gets SetPos(pos, true, false). When bLerpMove is false, a second call
            // SetPos(pos, false, false) follows, and this also happens for prediction entities.
            lsTransformData.Pos = pos;
            m_bLerpMove = bLerpMove;

            if (Parent.Visual != null)
            {
                if (!Parent.IsPrediction())
                {
                    Parent.Visual.SetPos(lsTransformData.Pos, true, false);
                }

                if (!bLerpMove)
                {
                    Parent.Visual.SetPos(lsTransformData.Pos, false, bLerpMove);
                }
            }
        }

        public void CorrectPos()
        {
            // Reads the view's Unity position back into logic coordinates and applies it without
            // lerp, so logic follows the view. Parent.Visual is dereferenced directly, so call
            // this only when a Visual exists.
            LSVector pos = LSDataHelper.U3DVector2LSVector(Parent.Visual.GetU3DPos());
            SetPos(pos, false);
        }

        public LSVector Scale {
            get {
                return lsTransformData.Scale;
            }
            set {
                lsTransformData.Scale = value;
                if (Parent.Visual != null)
                    Parent.Visual.SetScaleVisual(lsTransformData.Scale);
            }
        }

        /// <summary>
        /// Unlike Scale, this setter only stores the value and sends nothing to the Visual.
        /// </summary>
        public float ScaleRa{
            get{
                return lsTransformData.ScaleRa;
            }
            set{
                lsTransformData.ScaleRa = value;

            }
        }

        public LSVector Rotation {
            get {
                return lsTransformData.Rotation;
            }
            set {
                lsTransformData.Rotation = value;
                if (Parent.Visual != null)
                    Parent.Visual.SetRotation(lsTransformData.Rotation);
            }
        }

        public bool FaceRight{
            get{
                return lsTransformData.FaceRight;
            }
            set{
                // Writes only on change and does not touch the Visual; facing is read by
                // UpdatePosition and ModifyAdsorbField.
                if (lsTransformData.FaceRight != value)
                {
                    lsTransformData.FaceRight = value;
                }
            }
        }

        public bool FaceFront{
            get{
                return lsTransformData.FaceFront;
            }
            set{
                lsTransformData.FaceFront = value;
            }
        }

        public bool Mirror{
            get{
                return lsTransformData.Mirror;
            }
            set{
                lsTransformData.Mirror = value;
            }
        }

        public bool bFlip{
            get{
                return lsTransformData.bFlip;
            }
            set{
                lsTransformData.bFlip = value;
            }
        }

        public bool matchFace{
            get{
                return lsTransformData.MatchFace;
            }
            set
            {
                lsTransformData.MatchFace = value;
            }
        }

        public bool DirControl{
            get{
                return lsTransformData.DirControl;
            }
            set{
                lsTransformData.DirControl = value;
            }
        }

        public void SetFaceRight(LSVector vecDir){
            // A zero x leaves facing unchanged. A negative x sets FaceRight to true and a positive
            // x sets it to false, for example vecDir.x = -500 gives FaceRight = true.
            if (vecDir.x == 0)
                return;
            
            bool b = vecDir.x < 0 ? true : false;
            if (FaceRight != b) {
                FaceRight = b;
            }
        }

        public LSVector Vel{
            get{
                return lsTransformData.Vel;
            }
            set{
                lsTransformData.Vel = value;
            }
        }
        /// <summary>
        /// 为了后续有权重或者其他效果的同一属性叠加，提供这个函数修改相关属性值
        /// </summary>
        /// <param name="speedX"></param>
        public void SetVelX(int speedX)
        {
            lsTransformData.SetVelX(speedX);
        }

        public void SetVelY(int speedY)
        {
            lsTransformData.SetVelY(speedY);
        }

        /// <summary>
        /// Write-only. StartJump and SetAirSpeed multiply speedY by it over 1000, so JumpRadio 1500
        /// with speedY 200 gives a vertical velocity of 300.
        /// </summary>
        public int JumpRadio {
            set {
                lsTransformData.JumpRadio = value;
            }
        }

        public int SpeedRadio {
            get {
                return lsTransformData.SpeedRadio;
            }
            set {
                lsTransformData.SpeedRadio = value;
            }
        }
        /// <summary>
        /// Write-only. UpdatePosition copies data.Acc into a temporary every update and adds it to
        /// the velocity.
        /// </summary>
        public LSVector Acc {
            set {
                lsTransformData.Acc = value;
            }
        }
        /// <summary>
        /// Added straight to the next position in UpdatePosition, after the explore ratio scaling,
        /// so it is never scaled by that ratio. It keeps its value until ClearAdsorbField.
        /// </summary>
        protected LSVector VelAdsorbField
        {
            get
            {
                return lsTransformData.VelAdsorbField;
            }
            set
            {
                lsTransformData.VelAdsorbField = value;
            }
        }
        public void ModifyAdsorbField(int forceField, LSVector offset, LSEntity forceOwner)
        {
            // The offset is given for facing right and is mirrored in x when facing left.
            if (!FaceRight)
                offset = new LSVector(-offset.x, offset.y, offset.z);
            LSVector srcVel = LSVector.Zero;
            // A positive field pulls toward the owner's position plus the offset, and a negative
            // one pushes away from it. The vector is normalized at 10000, multiplied by the
            // strength and divided back by 10000. Example: an owner 300 to the right, zero offset
            // and forceField 50 give (10000,0,0) × 50 / 10000 = (50,0,0). A zero field or a null
            // owner adds nothing.
            if (forceField > 0 && forceOwner != null)
            {
                srcVel = forceOwner.Transform.Pos - Pos + offset;
                srcVel.Normalize(10000);
                srcVel *= forceField;
                srcVel = srcVel / 10000;
            }
            if (forceField < 0 && forceOwner != null)
            {
                forceField = System.Math.Abs(forceField);
                srcVel = Pos - forceOwner.Transform.Pos + offset;
                srcVel.Normalize(10000);
                srcVel *= forceField;
                srcVel = srcVel / 10000;
            }

            // Contributions add up over calls, so several fields at once sum into one drift.
            VelAdsorbField += srcVel;
        }

        public void ClearAdsorbField()
        {
            VelAdsorbField = LSVector.Zero;
        }

        public bool EnableGravity
        {
            get
            {
                return lsTransformData.EnableGravity;
            }
            set
            {
                lsTransformData.EnableGravity = value;
            }
        }
        public int GetPhysicsGravity(int g)
        {
            return lsTransformData.GetPhysicsGravity(g);
        }
        public void SetGravity(int g)
        {
            lsTransformData.SetGravity(g);
        }
        public void AddGravity(int deltaG)
        {
            lsTransformData.AddGravity(deltaG);
        }
        public void ResetGravity()
        {
            lsTransformData.ResetGravity();
        }

        public LSVector OldPosition
        {
            get
            {
                return lsTransformData.OldPosition;
            }
        }
        /// <summary>
        /// Backed by the data field GroundHeigh. UpdatePosition recomputes it from
        /// GroundPickManager on every move.
        /// </summary>
        public int GroundHeight
        {
            get {
                return lsTransformData.GroundHeigh;
            }
            set {
                lsTransformData.GroundHeigh = value;
            }
        }

        /// <summary>
        /// UpdatePosition applies sliding drag only while data.Sliding is set, taking
        /// data.SlideDrag as a fraction of 10000 of the velocity per update.
        /// </summary>
        public void StartSliding(long drag)
        {
            lsTransformData.StartSliding(drag);
        }

        public void EndSliding()
        {
            lsTransformData.EndSliding();
        }
        /// <summary>
        /// 翻面处理
        /// </summary>
        public bool ReversBone
        {
            set
            {
                lsTransformData.ReversBone = value;
            }
            get
            {
                return lsTransformData.ReversBone;
            }
        }

        /// <summary>
        /// 锁移动x
        /// </summary>
        public bool Lock_XMove
        {
            set{
                lsTransformData.Lock_XMove = value;
            }
            get{
                return lsTransformData.Lock_XMove;
            }
        }

        /// <summary>
        /// A positive value caps pos.y while the entity started the update in the air. A value of 0
        /// or below switches the cap off.
        /// </summary>
        public int Lock_YHeight
        {
            get
            {
                return lsTransformData.Lock_YHeight;
            }
            set
            {
                lsTransformData.Lock_YHeight = value;
            }
        }
        public bool ForceCheckOnGround
        {
            get
            {
                return lsTransformData.ForceCheckOnGround;
            }
            set
            {
                lsTransformData.ForceCheckOnGround = value;
            }
        }
        /// <summary>
        /// Gates every ground collision test in UpdatePosition, including the raised-ground hold
        /// and the grab collision message.
        /// </summary>
        public bool EnableGroundBlock
        {
            get
            {
                return lsTransformData.EnableGroundBlock;
            }
            set
            {
                lsTransformData.EnableGroundBlock = value;
            }
        }
        /// <summary>
        /// While set, the landing branch in UpdatePosition never snaps to ground, even below
        /// GroundHeight.
        /// </summary>
        public bool EnableAirLock
        {
            get
            {
                return lsTransformData.EnableAirLock;
            }
            set
            {
                lsTransformData.EnableAirLock = value;
            }
        }

        /// <summary>
        /// While set, gravity is not added, the vertical movement of the update is zeroed and
        /// AirStayTime counts down.
        /// </summary>
        public bool AirStay
        {
            get
            {
                return lsTransformData.AirStay;
            }
            set
            {
                lsTransformData.AirStay = value;
            }
        }
        public int AirStayTime
        {
            set
            {
                lsTransformData.AirStayTime = value;
            }
        }
        public void SetAirStay(bool airStay, bool lockPosInAir = false)
        {
            lsTransformData.SetAirStay(airStay, lockPosInAir);
        }
        public bool InAir
        {
            get
            {
                return lsTransformData.InAir;
            }
            set
            {
                lsTransformData.InAir = value;
            }
        }
        /// <summary>
        /// This and CurveSpeed move the entity for one update only. UpdatePosition mirrors them
        /// when facing left and zeroes both at its end, so callers must set them again each tick.
        /// </summary>
        public LSVector ActingOffset
        {
            get
            {
                return lsTransformData.ActingOffset;
            }
            set
            {
                lsTransformData.ActingOffset = value;
            }
        }

        /// <summary>
        /// While set, gravity, sliding drag and air drag are all skipped in UpdatePosition.
        /// </summary>
        public bool InActingOffset
        {
            get
            {
                return lsTransformData.InActingOffset;
            }
            set
            {
                lsTransformData.InActingOffset = value;
            }
        }

        public LSVector CurveSpeed
        {
            get
            {
                return lsTransformData.CurveSpeed;
            }
            set
            {
                lsTransformData.CurveSpeed = value;
            }
        }

        public LSVector DeadPos { 
            get
            {
                return lsTransformData.DeadPos;
            }
            set
            {
                lsTransformData.DeadPos = value;
            }
        }

        /// <summary>
        /// Computed by RefreshEntityScale as the product of all scale modifiers in base 10000,
        /// where 10000 means unscaled.
        /// </summary>
        public int nInalScaleRatio
        {
            get { 
                return lsTransformData.nInalScaleRatio;
            }
        }
        
        public void ModifyTransVelXRatio(int modifier, int ratio)
        {
            lsTransformData.ModifyTransVelXRatio(modifier, ratio);
        }
        public void ClearTransVelXRatio(int modifyer)
        {
            lsTransformData.ClearTransVelXRatio(modifyer);
        }

        #endregion

        #region 功能函数
        public override void Init(LSGame game, object obj){
            base.Init(game, obj);
            // Initializes the data through Parent rather than the cached getter. A TemplateID of 0
            // stops here; otherwise the template's nScale is registered as modifier 0.
            Parent.GetEntityComponentData<LSTransformData>( ComponentDataType.LSTransformData).InitData (obj);
            if (Parent.TemplateID == 0)
                return;
            var tpl = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            ModifyModelScale(0, tpl.nScale);
        }
        public override void InitOnGetFromPool(object param)
        {
            // Pool reuse repeats the template scale step, and because ModifyModelScale replaces an
            // existing key, modifier 0 is overwritten rather than added twice.
            lsTransformData.InitOnGetFromPool(param);
            if (Parent.TemplateID == 0)
                return;
            var tpl = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
            ModifyModelScale(0, tpl.nScale);
        }
        public override void ResetOnRecycleByPool()
        {
        }
        public override void AttachToWorld(){
            base.AttachToWorld();
            // Reapplies the stored position with lerp off so the view snaps to it, then pushes the
            // current scale to model, HUD and Visual.
            SetPos(Pos, false);
            RefreshEntityScale ();
        }
        public override void Update(){
            base.Update();
            // The position advances only when the behavior data allows it, and entities without a
            // Model advance on every such tick.
            if (Parent.BehaviorData.CanCaculatePos())
            {
                if (Parent.Model != null)
                {
                    // In integer math this adds the speed factor itself, where 1000 is normal
                    // speed. A factor of 500 reaches 1000 every second tick, so the entity moves
                    // at half rate. A factor above 1000 still gives at most one UpdatePosition per
                    // tick, and the excess carries over.
                    lsTransformData.CurTransformTime += 1000 * Parent.Model.GetSpeedFactors((int)LSModel.DependType.TRANSFORM) / 1000;
                    if (lsTransformData.CurTransformTime >= 1000)
                    {
                        lsTransformData.CurTransformTime -= 1000;
                        UpdatePosition();
                    }
                    else
                    {
                        // On ticks that skip movement, the prediction log records the accumulator,
                        // facing and position.
                        if (PredictLogManager.GetInstance().PredictPosLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("Slow lsTransformData.CurTransformTime:{0}", lsTransformData.CurTransformTime));
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("FaceRight:{0}", FaceRight));
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[pos]:{0}", Pos.ToString()));
                        }
                    }
                }
                else
                {
                    UpdatePosition();
                }
            }
        }
        public virtual void ModifyModelScale(int modifier, int ratio)
        {
            // Each modifier key holds one ratio in base 10000, and setting a key again replaces
            // its ratio.
            if (lsTransformData.scaleFactors.ContainsKey(modifier))
            {
                lsTransformData.scaleFactors[modifier] = ratio;
            }
            else
            {
                lsTransformData.scaleFactors.Add(modifier, ratio);
            }
            RefreshEntityScale();
        }

        public virtual void ClearModelScale(int modifyer)
        {
            // Refreshes even when the key is absent, so the call also reapplies the scale.
            if (lsTransformData.scaleFactors.ContainsKey(modifyer))
            {
                lsTransformData.scaleFactors.Remove(modifyer);
            }
            RefreshEntityScale();
        }
        public virtual void RefreshEntityScale()
        {
            int initScaleModifier = 10000;
            // Truncating division after each factor makes the result a running product. With
            // factors 12000 and 5000: 10000·12000/10000 = 12000, then 12000·5000/10000 = 6000, so
            // 0.6. An empty dictionary gives 10000. Each running value times the next ratio must
            // fit in an int.
            Dictionary<int, int>.Enumerator rator = lsTransformData.scaleFactors.GetEnumerator();
            int count = 0;
            while (rator.MoveNext())
            {
                initScaleModifier *= rator.Current.Value;
                initScaleModifier /= 10000;
                count++;
            }


            lsTransformData.nInalScaleRatio = initScaleModifier;

            // The combined scale is EntityScale × nInalScaleRatio / 10000, and the buff system
            // receives it for each entry in the buff list.
            int entityScale = Parent.EntityScaleComp.EntityScale * nInalScaleRatio / 10000;
            //刷新buff
            if (Parent.BuffSystem != null)
            {
                List<LSBuffInstanceData> buffs = Parent.BuffsCompData.m_listBuffData;
                if (buffs != null && buffs.Count > 0)
                {
                    for (int i = 0; i < buffs.Count; i++)
                    {
                        Parent.BuffSystem.OnBuffScale(entityScale);
                    }
                }
            }

            if(Parent.HudComp != null)
            {
                // The HUD gets only the modifier ratio, not the entity scale.
                Parent.HudComp.RefreshHudHeightRatio(nInalScaleRatio);
            }

            SetScale();
        }
        public virtual void SetScale()
        {
            // The model box uses Scale × entityScale / 10000, while the Visual gets Scale
            // unchanged. For example, EntityScale 10000 with ratio 6000 gives a box at 0.6 ×
            // Scale.
            int entityScale = Parent.EntityScaleComp.EntityScale * lsTransformData.nInalScaleRatio / 10000;
            LSModel m = Parent.Model;
            if (m != null)
            {
                m.ChangeBoxScale(Scale * entityScale / 10000);
            }

            AbstractVisual.LSVisual v = Parent.Visual;
            if (v != null)
                v.SetScaleVisual(Scale);
        }
        public override void Destroy(){
            base.Destroy();
        }

        public void StopPhysicalTranslate(){
			// Clears velocity, acceleration and sliding directly. Gravity and InAir are left as
			// they are, so an airborne entity still falls on the next update.
			lsTransformData.Vel = LSVector.Zero;
			lsTransformData.Acc = LSVector.Zero;
			lsTransformData.Sliding = false;
        }
        public void SetVelAndDir(LSVector speed, bool changeFace = true){
            // Stores the velocity as given and faces it when changeFace is true.
            lsTransformData.Vel = speed;
            if (changeFace) {
                SetFaceRight(lsTransformData.Vel);
            }
        }

        public void SetTransformVelAndDir(LSVector speed, bool changeFace = true){
            // Stores the velocity through SetVelOnPredict and writes facing straight into the
            // data.
            lsTransformData.SetVelOnPredict(speed);
            if (changeFace) {
                SetFaceRightOnPredict(lsTransformData.Vel);
            }
        }

        public void SetFaceRightOnPredict(LSVector vecDir){
            // Same rule as SetFaceRight, but writes the data field directly instead of going
            // through the FaceRight property.
            if (vecDir.x == 0)
                return;

            bool b = vecDir.x < 0 ? true : false;
            if (FaceRight != b)
            {
                lsTransformData.FaceRight = b;
            }
        }

        public void StartJump( long speedY , long inAirDrag = 0 ){
            // Scales speedY by JumpRadio over 1000 and sets InAir so the next update adds gravity
            // and air drag. SetAirSpeed below does the same without setting InAir.
            lsTransformData.SetVelY(speedY * lsTransformData.JumpRadio / 1000);
            lsTransformData.InAirDrag = inAirDrag;
            InAir = true;
        }

		public void SetAirSpeed( long speedY , long inAirDrag = 0 ){
			lsTransformData.SetVelY(speedY * lsTransformData.JumpRadio / 1000);
			lsTransformData.InAirDrag = inAirDrag;
		}
        public void SetAirSpeedDrag(int inAirDrag = 0){
            lsTransformData.InAirDrag = inAirDrag;
        }
        public void ForceSetOnGround(){
            // Snaps y to the current GroundHeight with lerp on and clears InAir. Velocity is left
            // unchanged.
            SetPos(new LSVector(Pos.x, GroundHeight, Pos.z) , true);
            InAir = false;
        }


        private void BrokenMoveRemoveGroundEntity(ref bool brokenMove) {
            // Runs at the start of UpdatePosition, so it sees the velocity left from the previous
            // update. A moving broken item with either search radius nonzero is taken out of
            // ground picking and flagged for OnBrokenMove.
            if (Parent.IsBrokenItem
                && Vel != LSVector.Zero) {
                int middleMoveRaidus = (int)Parent.Attribute.GetAttr(AttrID.AttrID_FixedMoveSearchRange);
                int bottomMoveRadius = (int)Parent.Attribute.GetAttr(AttrID.AttrID_FixedShrinkSearchRange);
                if (middleMoveRaidus != 0 || bottomMoveRadius != 0) {
                    brokenMove = true;
                    game.GroundPickManager.RemoveGroundEntity(Parent, middleMoveRaidus, bottomMoveRadius);
                }
            }
        }
        public virtual void UpdatePosition(){
            var bonusBrokenMove = false;
            BrokenMoveRemoveGroundEntity(ref bonusBrokenMove);
            LSTransformData data = lsTransformData;
            //悬停
            bool lastInAir = InAir;
            // lastInAir keeps the state from the start of the update for gravity, drag and
            // landing. A non-negative AirStayTime counts down once per update. From 3 it reaches 0
            // on the third update, which clears the stay and the position lock. A negative time
            // does not count down.
            if (lastInAir && AirStay)
            {
                if (data.AirStayTime >= 0)
                {
                    data.SetAirStayTimeInUpdate(data.AirStayTime - 1);
                    if (data.AirStayTime <= 0)
                    {
                        data.SetAirStayInUpdate(false);
                        data.SetLockPosInAirInUpdate(false);
                    }
                }
            }
            // OldPosition feeds the collision tests, and Lock_XMove later restores x from it.
            data.OldPosition = data.Pos;
            data.VecNextPos = data.OldPosition;
            //加速度处理
            LSVector nextVel = this.Vel;
			// tempVel keeps the velocity from the start of the update for the slide drag. tempAcc
			// is a copy, so gravity is subtracted only for this update and data.Acc keeps its
			// value.
			LSVector tempVel = nextVel;
            LSVector tempAcc = data.Acc;
			if(EnableGravity && lastInAir && !AirStay && !InActingOffset)
            {
				tempAcc.y -= data.GravityScale;
			}

            //滑动处理
            if (data.Sliding && !InActingOffset)
            {
                LSVector oldVel = nextVel;              //记录之前的速度方向。不然可能会出现当前阻力大于当前速度，低于1/30秒 速度还在同方向。

                LSVector velDir = new LSVector(0, 0, nextVel.z);
                velDir.x = nextVel.x;
                velDir.Normalize(10000);

                // Drag is a fraction of 10000 of the starting velocity on x and z, while y is
                // untouched. Example: vel.x 3000 with SlideDrag 2000 gives 3000 − 600 = 2400.
                nextVel.x = nextVel.x + (-tempVel.x * data.SlideDrag / 10000);
                nextVel.z = nextVel.z + (-tempVel.z * data.SlideDrag / 10000);

                //判定速度是否已反向，否则就是阻力大于当前速度，那么当前速度在当前间隔期间已停止
                LSVector nowDir = new LSVector(0, 0, nextVel.z);
                nowDir.x = nextVel.x;
                long nowSpeed = nowDir.magnitude;
                nowDir.Normalize(10000);

                // Sliding stops once either horizontal axis flips sign or the horizontal speed
                // drops below 10000 / LS_FRAME_RATE. Both horizontal components are then zeroed
                // and the Sliding flag is cleared.
                if ((velDir.x * nowDir.x < 0 || velDir.z * nowDir.z < 0) || nowSpeed < 10000 / LSDefine.LS_FRAME_RATE) {
                    data.SetSlidingInUpdate(false);
                    nextVel.x = 0;
                    nextVel.z = 0;
                }
            }

            //空中阻力
            if (lastInAir && data.InAirDrag > 0 && !InActingOffset)
            {
                LSVector oldVel = nextVel;              //记录之前的速度方向。不然可能会出现当前阻力大于当前速度，低于1/30秒 速度还在同方向。

                LSVector velDir = new LSVector(0, 0, nextVel.z);
                velDir.x = nextVel.x;
                velDir.Normalize(10000);

                // Air drag reduces only x. The stop test still reads both x and z, and a stop
                // zeroes both and sets InAirDrag to 0, which ends the drag.
                nextVel.x = nextVel.x + (-oldVel.x * data.InAirDrag / 10000);

                //判定速度是否已反向，否则就是阻力大于当前速度，那么当前速度在当前间隔期间已停止
                LSVector nowDir = new LSVector(0, 0, nextVel.z);
                nowDir.x = nextVel.x;
                long nowSpeed = nowDir.magnitude;
                nowDir.Normalize(10000);

                if ((velDir.x * nowDir.x < 0 || velDir.z * nowDir.z < 0) || nowSpeed < 10000 / LSDefine.LS_FRAME_RATE)
                {
                    data.SetInAirDragInUpdate(0);
                    nextVel.x = 0;
                    nextVel.z = 0;
                }
            }

			// ActingOffset and CurveSpeed are authored for facing right. Because both are zeroed
			// at the end of the update, mirroring them here affects only this update's values.
			if (!FaceRight) {
				LSVector offset = ActingOffset;
				offset.x = -offset.x;
                data.SetActingOffsetInUpdate(offset);

				LSVector curveOffset = CurveSpeed;
				curveOffset.x = -curveOffset.x;
				data.SetCurveSpeedOffsetInUpdate(curveOffset);
			}

            // The velocity including acceleration is stored as the lasting velocity. Acting offset
            // and curve speed are added after the store, so they move the entity without entering
            // the stored velocity.
            nextVel = nextVel + tempAcc;
			data.SetVelOnPredict (nextVel);
			nextVel = nextVel + ActingOffset + CurveSpeed;
            if (AirStay)
            {
                // Only this update's movement loses its vertical part; the stored velocity keeps
                // its y.
                nextVel.y = 0;
            }
            LSVector pos = Pos;
            LSVector moveSpeed = nextVel;
            int exploreRatio = Parent.Behavior.GetExploreMoveRatio();
            // A ratio of 0 leaves movement unchanged. Otherwise x and z are scaled per 1000, so
            // 500 halves horizontal movement, while y and the adsorb field stay unscaled.
            if (exploreRatio != 0)
            {
                moveSpeed.x = nextVel.x * exploreRatio / 1000;
                moveSpeed.z = nextVel.z * exploreRatio / 1000;
            }
            data.VecNextPos = pos + moveSpeed + VelAdsorbField;

            if (PredictLogManager.GetInstance().PredictPosLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion:{0} nextVel:{1} VelAdsorbField:{2} VecNextPos:{3}", Pos.ToString(), nextVel.ToString()
                    , VelAdsorbField.ToString(), data.VecNextPos.ToString()));
            }
            long newPosX = 0;
            // The movement block runs when the target differs from the current position, or for a
            // missile or missile launcher with ground blocking even when it stands still.
            // Otherwise only the visual sync and offset reset below run.
            if (pos != data.VecNextPos || ((Parent.IsMissile || Parent.IsMissileLauncher) && EnableGroundBlock))
            {
                // 处理碰撞
                bool canGoX = true;
                bool canGoZ = true;
                if (EnableGroundBlock)
                {
                    LSVector OldPosition = data.OldPosition;
                    LSVector VecNextPos = data.VecNextPos;
                    // Missiles use TestCanGo. Characters in BattleFly, BattleFly2 or Jump use
                    // TestCanGoFix, which can also return a corrected x in newPosX. Other
                    // non-broken entities use TestCanGo, and broken items skip testing, so both
                    // axes stay open. The tests may adjust both positions by ref, which are copied
                    // back.
                    if (Parent.IsMissile || Parent.IsMissileLauncher)
                    {
                        game.GroundPickManager.TestCanGo(ref OldPosition, ref VecNextPos, out canGoX, out canGoZ);
                        data.OldPosition = OldPosition;
                        data.VecNextPos = VecNextPos;
                    }
                    else
                    {
                        LSEntityStateType stateType = Parent.Behavior.GetCurrentChildStateID();
                        if (Parent.IsCharacter && ((stateType == LSEntityStateType.BattleFly) || (stateType == LSEntityStateType.BattleFly2) || (stateType == LSEntityStateType.Jump)))
                        {
                            game.GroundPickManager.TestCanGoFix(ref OldPosition, ref VecNextPos
                                , out canGoX, out canGoZ, ref newPosX);

                            data.OldPosition = OldPosition;
                            data.VecNextPos = VecNextPos;
                        }
                        else
                        {
                            //碎片看不见，不要让打到障碍物
                            if (!Parent.IsBrokenItem)
                            {
                                game.GroundPickManager.TestCanGo(ref OldPosition, ref VecNextPos, out canGoX, out canGoZ);
                                data.OldPosition = OldPosition;
                                data.VecNextPos = VecNextPos;
                                if (!canGoX)
                                {
                                    //通知抓取处理器
                                    if (Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.MoveDazzleGrab || Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.DazzleGrab)
                                    {
                                        // A grab blocked on x tells the state machine whether the
                                        // entity was moving left.
                                        Parent.Behavior.StateMain.ProcessMsg((int)MsgID.MSG_COLLIDE_OBSTACLE, nextVel.x < 0 ? true : false);
                                    }
                                }
                            }
                        }
                    }

                    // Ground height is sampled at the tested next position. If that ground is
                    // above 1000 and the next y is below it, both horizontal axes are held.
                    // Example: GroundHeight 1500 with next y 1200 keeps x and z.
                    data.SetGroundHeightInUpdate((int)game.GroundPickManager.CalculatePointHeight(ref VecNextPos));
                    data.VecNextPos = VecNextPos;
                    if (GroundHeight > 1000 &&  data.VecNextPos.y < GroundHeight)
                    {
                        //允许悬空时等待下放
                        canGoX = false;
                        canGoZ = false;
                    }
                }

                // A position lock in the air holds x and z, but y still follows the movement.
                if (data.LockPosInAir)
                {
                    canGoX = false;
                    canGoZ = false;
                }

                // 更新
                if (canGoX)
                {
                    pos.x = data.VecNextPos.x;
                    if (PredictLogManager.GetInstance().PredictPosLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (canGoX) pos.x:{0} ", pos.x));
                    }
                }
                else
                {
                    // When x is blocked, only a positive corrected x from TestCanGoFix is applied.
                    // newPosX starts at 0, so every other path keeps the old x.
                    if(newPosX > 0)
                    {
                        pos.x = newPosX;
                        if (PredictLogManager.GetInstance().PredictPosLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (modificationX) pos.x:{0} ", pos.x));
                        }
                    }
                }
                if (canGoZ)
                {
                    pos.z = data.VecNextPos.z;
                    if (PredictLogManager.GetInstance().PredictPosLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (canGoZ) pos.z:{0} ", pos.z));
                    }
                }
                // y always comes from the next position, subject only to the Lock_YHeight cap
                // below and later to landing.
                pos.y = data.VecNextPos.y;
                if (PredictLogManager.GetInstance().PredictPosLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (VecNextPos) pos.y:{0} ", pos.y));
                }

                if (lastInAir)
                {
                    if(Lock_YHeight > 0 && pos.y > Lock_YHeight)
                    {
                        pos.y = Lock_YHeight;
                        if (PredictLogManager.GetInstance().PredictPosLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (Lock_YHeight) pos.y:{0} ", pos.y));
                        }
                    }
                }
                // Ground height is recomputed at the final position, replacing the value sampled
                // at the next position.
                data.SetGroundHeightInUpdate((int)game.GroundPickManager.CalculatePointHeight(ref pos));

                if (PredictLogManager.GetInstance().PredictPosLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (SetGroundHeightInUpdate) pos:{0} ", pos.ToString()));
                }

                data.SetPosByPredict(pos);

                if (lastInAir || ForceCheckOnGround) {
					//落地处理
                    bool checkDir = false;

                    // Drop items and model part skills land only while moving strictly down. Other
                    // kinds also land with zero vertical velocity.
                    if (Parent.Kind == (int)EntityKind.DropItem || Parent.Kind == (int)EntityKind.ModelPartSkill)
                    {
                        checkDir = nextVel.y < 0;
                    }
                    else
                    {
                        checkDir = nextVel.y <= 0;
                    }

                    // Landing needs the entity at or below ground with air lock off. It snaps y,
                    // clears InAir, sends MSG_COLLIDE_GROUND to the state machine and any skill
                    // logic, and resets gravity.
                    if (checkDir && pos.y <= GroundHeight && !EnableAirLock)
                    {
                        pos.y = GroundHeight;
                        if (PredictLogManager.GetInstance().PredictPosLog)
                        {
                            PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (GroundHeight 1) pos.y:{0} ", pos.y));
                        }
                        data.SetPosByPredict(pos);
                        data.SetInAirInUpdate(false);
                        Parent.Behavior.StateMain.ProcessMsg((int)MsgID.MSG_COLLIDE_GROUND);
                        if (Parent.SkillLogic != null)
                            Parent.SkillLogic.ProcessMsg((int)MsgID.MSG_COLLIDE_GROUND);
                        data.ResetGravityInUpdate();
                    }
                } else {
                    // An entity that started on the ground follows the ground height every update,
                    // and its vertical velocity is zeroed.
                    pos.y = GroundHeight;
                    data.SetPosByPredict(pos);
                    data.SetVelYInUpdate(0);
                    if (PredictLogManager.GetInstance().PredictPosLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (GroundHeight 2) pos.y:{0} ", pos.y));
                    }
                }
                
                if (Lock_XMove)
                {
                    // Applied after all other steps, so x returns to OldPosition, which the
                    // collision tests may already have adjusted.
                    pos.x = data.OldPosition.x;
                    data.SetPosByPredict(pos);


                    if (PredictLogManager.GetInstance().PredictPosLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("updatePostion (Lock_XMove) pos.x:{0} ", pos.x));
                    }
                }
            }

            if (PredictLogManager.GetInstance().PredictPosLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("FaceRight:{0}", FaceRight));
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[pos]:{0}", Pos.ToString()));
            }

            // sync pos
			AbstractVisual.LSVisual visual = Parent.Visual;
            if(visual != null){
                // For the local player, the move delay is recorded before the view is moved. Both
                // branches make the same SetPos call.
                if (Parent.IsLocalPlayer)
                {
                    game.lsGameInputHelper.Record_MoveDelay();

					visual.SetPos (Pos, false, true);
                }
                else{
					visual.SetPos (Pos, false, true);
                }
            }

            // Only broken items flagged at the start of this update can enter the floating state.
            if (Parent.IsBrokenItem & bonusBrokenMove) {
                OnBrokenMove();
            }

			// Clearing these makes ActingOffset and CurveSpeed, including their mirrored values,
			// last exactly one update.
			data.SetActingOffsetInUpdate( LSVector.Zero);
			data.SetCurveSpeedOffsetInUpdate (LSVector.Zero);
		}
        private void OnBrokenMove() {
            //增加碎片漂浮感
            int middleMoveRaidus = (int)Parent.Attribute.GetAttr(AttrID.AttrID_FixedMoveSearchRange);
            int bottomMoveRadius = (int)Parent.Attribute.GetAttr(AttrID.AttrID_FixedShrinkSearchRange);
            if (middleMoveRaidus != 0 || bottomMoveRadius != 0) {
                Parent.ProcessMsg((int)MsgID.MSG_ENTER_FLOATING_STATE);
            }
        }
		public override void Overwrite (LSComponent other)
		{
			// A component that has already been overwritten returns at once. Otherwise the lerp
			// flag is copied from another LSTransform before the base and custom copies run.
			if (this.HasOverwrite())
				return;
			if (other is LSTransform) {
				var r = other as LSTransform;
				m_bLerpMove = (r).m_bLerpMove;
			}
			base.Overwrite (other);
			Overwrite_Custom (other);
		}

        #endregion
        /// <summary>
        /// Holds the last lerp flag passed to SetPos and is carried across by Overwrite.
        /// </summary>
        private bool m_bLerpMove = false;
	}
}
