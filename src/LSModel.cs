/*
 * Keeps an entity's collision boxes, its playing animations, its stacked animation speed factors
 * and the effects bound to animation or acting end. Init or a pool fetch runs ResetData: it loads
 * the model export by name, copies the body box and one attack box per export entry, and applies
 * the template box size and offset. AttachToWorld registers the boxes with the collision manager.
 * Each Update advances the animators at finalAnimSpeed. Their per-layer callbacks set each box's
 * local pose, and RefreshBoxTransform then moves the boxes to the entity's position. OverrideData
 * and Overwrite copy state from another LSModel into this instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GFramework;
using GameData;
using DeepCopy;
using AbstractVisual;

namespace BattleLogic
{
    /// <summary>
    /// 战斗实体的骨骼模型
    /// </summary>
    [Snapshot]
    public class LSModel : LSLogicComponent
    {
        /// <summary>
        /// 动作盒子
        /// </summary>
        public Dictionary<string, LSBox> dictAttackBoxes = new Dictionary<string, LSBox>();
        /// <summary>
        /// 当前播放的动画
        /// </summary>
        [IgnoreSnapshot]
        private List<LSAnimator> lstCurrentAnim = new List<LSAnimator>();
        /// <summary>
        /// 动画速度
        /// </summary>
        private Dictionary<int, int> speedFactors = new Dictionary<int, int>();
        /// <summary>
        /// 最终的动画速度
        /// </summary>
        private int finalAnimSpeed = 1000;
        /// <summary>
        /// 受动画播放速度影响的特效
        /// </summary>
        private List<LSEffect> lstSlowEffect = new List<LSEffect>();
        /// <summary>
        /// 通过动画结束播控的特效 Key是动画名字
        /// </summary>
        private Dictionary<string, List<LSEffect>> dictClearWhileAniEndEffect = new Dictionary<string, List<LSEffect>>();
        /// <summary>
        /// 动作结束播控的特效 Key是动画名字
        /// </summary>
        private Dictionary<string, List<LSEffect>> dictClearWhileActingEndEffect = new Dictionary<string, List<LSEffect>>();
        /// <summary>
        /// 播放的技能
        /// </summary>
        private int m_skillID = 0;

        #region 包围盒和播放器相关
        /// <summary>
        /// 动画实例
        /// </summary>
        [IgnoreSnapshot]
        private LSAniExport m_AniExport;
        /// <summary>
        /// 动画播放管理器
        /// </summary>
        private Dictionary<string, LSAnimator> dictAnimator = new Dictionary<string, LSAnimator>();
        #endregion

        /// <summary>
        /// Does nothing: boxes, export and animators stay empty until ResetData runs from Init or
        /// InitOnGetFromPool.
        /// </summary>
        public LSModel()
        {

        }
        #region 公共接口
        /// <summary>
        /// Static slot shared by all instances, holding a function that maps a model name to an
        /// LSModel; this class never assigns or invokes it.
        /// </summary>
        public static Delegate_GetModelData GetModelData;
        /// <summary>
        /// 获取模型信息
        /// </summary>
        /// <param name="modelname"></param>
        /// <returns></returns>
        public delegate LSModel Delegate_GetModelData(string modelname);
        /// <summary>
        /// 地表信息
        /// </summary>
        private LSBox bodyBox;
        /// <summary>
        /// 地表信息
        /// </summary>
        public LSBox BodyBox { get { return bodyBox; } }
        /// <summary>
        /// 最终的动画速度
        /// </summary>
        public int FinalAnimSpeed { get { return finalAnimSpeed; } }
        
        /// <summary>
        /// Key passed to game.DataCollection.GetModelReader in ResetData and Overwrite_Custom, so
        /// it must name a model that the data collection knows.
        /// </summary>
        public string modelName;

        /// <summary>
        /// ResetData reads game and Parent, so it runs after base.Init.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            ResetData(obj);
        }

        /// <summary>
        /// Copies another model's state into this instance's existing boxes and animators.
        /// Preconditions: when data has a body box, this.bodyBox must already exist. Every attack
        /// box key in data must also exist here, because the indexer below throws on a missing key.
        /// In practice both models must be built from the same export.
        /// </summary>
        public void OverrideData(LSModel data)
        {
            this.modelName = data.modelName;
            this.m_skillID = data.m_skillID;

            // The body box is overwritten in place; a source with no body box leaves this model
            // with none.
            if (data.bodyBox != null)
                this.bodyBox.OverrideData(data.bodyBox);
            else
                this.bodyBox = null;
            if (data.dictAttackBoxes != null)
            foreach (var item in data.dictAttackBoxes)
            {
                this.dictAttackBoxes[item.Key].OverrideData(item.Value);
            }

            // The current-animation rebuild below looks names up in this export, so it is set
            // before that loop.
            this.m_AniExport = data.m_AniExport;
            // finalAnimSpeed is copied as a value instead of being recomputed.
            // RefreshFinalAnimSpeed is not called, so Visual and the slowed effects are not pushed
            // the new speed here.
            this.speedFactors.Clear();
            foreach (var item in data.speedFactors)
            {
                this.speedFactors.Add(item.Key, item.Value);
            }
            finalAnimSpeed = data.finalAnimSpeed;
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, string.Format("LSModel OverrideData finalAnimSpeed:{0}", data.finalAnimSpeed));
            }

            // Only animators that already exist on this model are overwritten; names that only the
            // source has are skipped.
            foreach (var item in data.dictAnimator)
            {
                if (this.dictAnimator.ContainsKey(item.Key))
                    this.dictAnimator[item.Key].OverrideData(item.Value);
            }
            // Rebuilds the playing list from the source's names. Each name must exist in
            // m_AniExport.dictAnims, or the lookup throws. ConstructAnimator returns the cached
            // dictAnimator entry with OnAnimationEnd attached, and its state is then copied from
            // the source animator. List entries are therefore the same objects as the dictAnimator
            // values.
            this.lstCurrentAnim.Clear();
            for (int i = 0; i < data.lstCurrentAnim.Count; i++)
            {
                var anim = ConstructAnimator(this.m_AniExport.dictAnims[data.lstCurrentAnim[i].AnimName], false);
                anim.OverrideData(data.lstCurrentAnim[i]);
                this.lstCurrentAnim.Add(anim);
            }
        }
        //做Host表现切换
        public override void Overwrite_Custom(LSComponent other)
        {
            base.Overwrite_Custom(other);
            // other must be an LSModel, because the cast throws otherwise.
            LSModel _other = (LSModel)other;

            // m_AniExport is not copied by Overwrite, so it is fetched again by modelName, which
            // Overwrite has just copied.
            this.m_AniExport = game.DataCollection.GetModelReader(this.modelName);
            //回调丢失 检查重置
            foreach (var anim in this.dictAnimator.Values)
            {
                // Animators brought over by dictAnimator.Overwrite may lack the speed-clear
                // callback, so ClearAnimSpeed is attached again to those whose callback is null.
                if (anim.m_ClearAnimSpeedFunc == null)
                {
                    anim.ClearSpeedCallback(ClearAnimSpeed);
                }
            }

            // Runs after Overwrite has refreshed dictAnimator, so ConstructAnimator returns those
            // refreshed animators instead of new ones. Nothing is restarted here.
            this.lstCurrentAnim.Clear();
            foreach (var animData in _other.lstCurrentAnim)
            {
                var anim = ConstructAnimator(animData.m_AnimData, false);
                //切换表现时 回调丢失 检查重置
                if (animData.m_animEnd == null && anim.m_animEnd != null)
                {
                    anim.m_animEnd = null;
                }
                this.lstCurrentAnim.Add(anim);
            }
        }
        /// <summary>
        /// A null obj leaves all state untouched. Any other obj must be a string model name, or the
        /// cast throws.
        /// </summary>
        private void ResetData(object obj)
        {
            if (obj == null)
                return;

            modelName = (string)obj;

            m_AniExport = game.DataCollection.GetModelReader(modelName);
            // With no export, bodyBox keeps its previous value (null after ClearData).
            // AttachToWorld then skips registration and RefreshBoxTransform does nothing.
            if (m_AniExport == null)
            {
                return;
            }

            // speedFactors is normally empty at this point, so finalAnimSpeed becomes 1000 and
            // that speed is pushed to Visual and the slowed effects.
            RefreshFinalAnimSpeed();
            // 初始化整体包围盒，默认和模型资源的一样大
            bodyBox = new LSBox(m_AniExport.bodyBox);
            LSVector lsBodyScale;
            LSVector lsBodyOffsetPos = LSVector.Zero;

            // The entity template, found by Parent.TemplateID, overrides the body box size and
            // offset from the export. Without a Parent or a template, the export's size is kept
            // and the offset stays zero.
            if (Parent != null)
            {
                var tempData = DataLayer.Instance.entityTempData;
                EntityTplData entityTempData = tempData.GetEntityTempByID(Parent.TemplateID);
                if (entityTempData != null)
                {
                    lsBodyScale = entityTempData.GetBoxSize();
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug(string.Format("【LSBox】 ResetSize name:{0} owner:{1} boxSize:{2}", bodyBox.boxName, Parent.BuddyID, lsBodyScale.ToString()), Parent.EntityWorld, GameLogModule.lockstep); 
                    }
                    // Size is set before offset; RefreshBoxTransform later adds offsetPos to the
                    // body box centre.
                    bodyBox.ResetSize(lsBodyScale);
                    lsBodyOffsetPos = entityTempData.GetBoxOffSet();
                        bodyBox.ResetOffset(lsBodyOffsetPos);
                }
            }

            // The body box name is taken from the export, because GetBoxByName and AttachToWorld
            // match and label the box by this name.
            bodyBox.boxName = m_AniExport.bodyBox.boxName;

            // 初始化动作包围盒
            dictAttackBoxes = new Dictionary<string, LSBox>(m_AniExport.dictAttackBoxes.Count);

            // For missile launchers only the first attack box, in the export's enumeration order,
            // reshapes the body box; later boxes are added without touching it.
            bool isfirst = true;
            foreach (var item in m_AniExport.dictAttackBoxes)
            {
                LSBox attackBox = new LSBox(item.Value);
                attackBox.boxName = item.Value.boxName;

                dictAttackBoxes.Add(item.Key, attackBox);

                if (Parent.IsMissileLauncher)
                {
                    if (isfirst)
                    {
                        if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                        {
                            game.DebugLogger.LogDebug(string.Format("【LSBox】 InitByAttackColliderTemporary name:{0} owner:{1} boxSize:{2}",
                                bodyBox.boxName,
                                Parent.BuddyID,
                                attackBox.ToString()), Parent.EntityWorld, GameLogModule.lockstep); ;
                        }
                        // The body box takes that attack box's local position, rotation, real
                        // scale and axes.
                        bodyBox.InitByAttackColliderTemporary(attackBox.position, attackBox.rotation, attackBox.realScale, attackBox._xAxis, attackBox._yAxis);
                        isfirst = false;
                    }
                }
            }

            // 刷新模型信息
            RefreshBoxTransform();
        }

        /// <summary>
        /// The handler is assigned with =, so it replaces any OnEffectActived handler already on
        /// EffectVisual.
        /// </summary>
        public override void PostInit()
        {
            base.PostInit();

            // 必须在这个时机，表现部分初始化之后才能赋值，不能在Init里边初始化处理表现的回调
            if (Parent.EffectVisual != null)
                Parent.EffectVisual.OnEffectActived        = OnEffectActived;
        }

        /// <summary>
        /// Pool reuse path: it does not call base.Init, so game and Parent keep whatever they held
        /// before the rebuild.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            ResetData(param);
        }

        /// <summary>
        /// Empties state so the next InitOnGetFromPool starts without boxes, animators or effect
        /// lists from the previous user.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            ClearData();
        }

        /// <summary>
        /// After this, bodyBox is null, so AttachToWorld and RefreshBoxTransform return early until
        /// ResetData runs again. dictAnimator is cleared as well, so later ConstructAnimator calls
        /// create new animators.
        /// </summary>
        private void ClearData()
        {
            bodyBox = null;

            // 动作包围盒
            if(dictAttackBoxes!=null)
            {
                dictAttackBoxes.Clear();
            }

            lstCurrentAnim.Clear();

            speedFactors.Clear();
            lstSlowEffect.Clear();
            dictClearWhileAniEndEffect.Clear();
            dictClearWhileActingEndEffect.Clear();
            if (m_AniExport != null)
            {
                m_AniExport = null;
            }

            dictAnimator.Clear();
        }

        public override void Destroy()
        {
            base.Destroy();
            ClearData();
        }

        /// <summary>
        /// With no body box, nothing is registered, and base.AttachToWorld is not called either.
        /// </summary>
        public override void AttachToWorld()
        {
            if (bodyBox == null)
                return;

            base.AttachToWorld();

            // Each box's ownerName is set to its own box name before registration.
            bodyBox.ownerName = bodyBox.boxName;
            Parent.EntityWorld.CollisionManager.Register(Parent, bodyBox, LSCollideBoxType.Body);

            // When the collision-detect option is on and the entity is a character or monster,
            // attack boxes whose names contain "Bip001" or "Dummy" are not registered. Their
            // transforms are still updated each tick.
            bool bOptCollisionDetect = CollisionDetect.optCollisionDetect && (Parent.IsCharacter || Parent.IsMonster);

            foreach (var item in dictAttackBoxes.Values)
            {
                

                if (bOptCollisionDetect)
                {
                    if (item.boxName.IndexOf("Bip001") > -1 || item.boxName.IndexOf("Dummy") > -1)
                        continue;
                }

                item.ownerName = item.boxName;
                Parent.EntityWorld.CollisionManager.Register(Parent, item, LSCollideBoxType.Attack);
            }
        }

        /// <summary>
        /// Unregister is given only the entity, not each box.
        /// </summary>
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.CollisionManager.Unregister(Parent);

            // 卸载动画所属特效，音效包括驱动的效果
            lstSlowEffect.Clear();
            // The effect tracking lists are dropped without calling Stop on their effects.
            dictClearWhileActingEndEffect.Clear();
            dictClearWhileAniEndEffect.Clear();
        }

        #endregion

        #region Animator 方法
        /// <summary>
        /// Walks backwards so that RemoveAt(i) does not shift entries still to be visited. Null
        /// entries are skipped but kept in the list. Each animator gets finalAnimSpeed in per-mille
        /// (1000 is normal speed). Its layer callbacks set box local poses, and RefreshBoxTransform
        /// runs after all of them.
        /// </summary>
        public override void Update()
        {
            int count = lstCurrentAnim.Count;
            if (count > 0)
            {
                for (int i = count - 1; i >= 0; --i)
                {
                    var animp = lstCurrentAnim[i];
                    if (animp != null)
                    {
                        animp.Update(finalAnimSpeed);
                        if (animp.Finished)
                        {
                            lstCurrentAnim.RemoveAt(i);
                        }
                    }
                }
            }

            RefreshBoxTransform();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers change what Update
        /// advances.
        /// </summary>
        public List<LSAnimator> GetLstCurrentAnim()
        {
            return lstCurrentAnim;
        }

        /// <summary>
        /// Mirrors each attack box whose realScale.x is positive, changing the stored local
        /// position and rotation in place, so a second call undoes the first. With Mirror true and
        /// facing left, position.x 2 becomes -2. With Mirror false and facing right the flip also
        /// happens. bFlip then flips x and z again, so Mirror false, facing right and bFlip
        /// together leave x unchanged and negate z. Nothing happens when matchFace is set.
        /// </summary>
        public void RefreshMissileBoxFaceRight()
        {
            //默认都面右
            if (!Parent.Transform.matchFace)
            {
                foreach (var item in this.dictAttackBoxes.Values)
                {
                    if (item.realScale.x > 0)
                    {
                        if (Parent.Transform.Mirror)
                        {
                            if (Parent.Transform.FaceRight == false)
                            {
                                item.position.x = -item.position.x;
                                item.rotation.y = -item.rotation.y;
                                item.rotation.z = -item.rotation.z;
                            }
                        }
                        else
                        {
                            if (Parent.Transform.FaceRight == true)
                            {
                                item.position.x = -item.position.x;
                                item.rotation.y = -item.rotation.y;
                                item.rotation.z = -item.rotation.z;
                            }
                        }

                        if (Parent.Transform.bFlip)
                        {
                            item.position.x = -item.position.x;
                            item.position.z = -item.position.z;
                            item.rotation.y = -item.rotation.y;
                            item.rotation.z = -item.rotation.z;
                        }
                        item._center = item.position + Parent.Transform.Pos;
                    }
                }
            }
        }

        /// <summary>
        /// Turns local box positions into world centres. The body box is mirrored here by facing:
        /// position.x 1, offset.x 0.5 and entity x 10 give a centre x of 11.5 facing right and 8.5
        /// facing left. Attack boxes just add the entity position, because the animation and acting
        /// callbacks already mirror their local positions.
        /// </summary>
        private void RefreshBoxTransform()
        {

            if (bodyBox == null)
                return;
            var transform = Parent.Transform;
            LSVector pos = transform == null ? LSVector.Zero : transform.Pos;
            

            bool face = transform.FaceRight;
            if (face)
                bodyBox._center = (bodyBox.position + bodyBox.offsetPos)  + pos;
            else
            {
                var scaleBodyPos = LSVector.Zero;
                scaleBodyPos.x = (bodyBox.position.x * -1) + (bodyBox.offsetPos.x * -1) + pos.x;
                scaleBodyPos.y = (bodyBox.position.y) + (bodyBox.offsetPos.y) + pos.y;
                scaleBodyPos.z = (bodyBox.position.z) + (bodyBox.offsetPos.z) + pos.z;
                bodyBox._center = scaleBodyPos;
            }

            foreach (var item in dictAttackBoxes.Values)
            {
                item._center = item.position + pos;
                // Diagnostic dump, written only for boxes whose names contain "PenZhuang" and only
                // when position logging is on.
                if(PredictLogManager.GetInstance().PredictPosLog)
                {
                    if (item.boxName.Contains("PenZhuang"))
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, "**************RefreshBoxTransform**************");
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("BoxName:{0}", item.boxName));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("ownerName:{0}", item.ownerName));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("Pos:{0}", item.position.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("Scale:{0}", item.boxScale.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("realScale:{0}", item.realScale.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("_xAxis:{0}", item._xAxis.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("_yAxis:{0}", item._yAxis.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("_extents:{0}", item._extents.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("rotation:{0}", item.rotation.GetPrintString()));
                        PredictLogManager.GetInstance().AddData(game, Parent, "**************End**************");
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same scale to the body box and to every attack box; a null attack box
        /// dictionary only skips the attack boxes.
        /// </summary>
        public void ChangeBoxScale(LSVector lsScale)
        {

            if(bodyBox !=null)
            {
                bodyBox.ChangeRealScale(lsScale);
            }

            if (dictAttackBoxes == null)
                return;
            foreach (var item in dictAttackBoxes.Values)
            {
                item.ChangeRealScale(lsScale);
            }
        }

        /// <summary>
        /// Unlike ClearData, this keeps boxes, export and animators. It clears speedFactors without
        /// recomputing finalAnimSpeed, so the old speed stays in effect until the next
        /// RefreshFinalAnimSpeed.
        /// </summary>
        public void Reset()
        {
            lstCurrentAnim.Clear();
            speedFactors.Clear();
            lstSlowEffect.Clear();
            dictClearWhileAniEndEffect.Clear();
            dictClearWhileActingEndEffect.Clear();
        }
        /// <summary>
        /// Entries are joined with no separator, in dictionary order: factors {0:500, 3:800} give
        /// "key=0 value=500key=3 value=800".
        /// </summary>
        public string FactorsStr
        {
            get
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                foreach (var item in speedFactors)
                {
                    str.AppendFormat("key={0} value={1}", item.Key, item.Value);
                }
                return str.ToString();
            }
        }
        #endregion

        #region 播二帧动画相关

        /// <summary>
        /// Returns null when no export is loaded.
        /// </summary>
        public LSAnimationData GetAnim(string animName)
        {
            if (m_AniExport != null)
            {
                return m_AniExport.GetAnim(animName);
            }
            return null;
        }
        /// <summary>
        /// 获取指定动画的信息
        /// </summary>
        /// <param name="animName"></param>
        /// <returns></returns>
        public LSAnimator GetCurAnimtor(string animName)
        {
            // Returns the first playing animator with that name, or null when none is playing.
            foreach (var a in lstCurrentAnim)
            {
                if (a.AnimName == animName)
                {
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when no export is loaded.
        /// </summary>
        public float GetAnimFrame(string animName)
        {
            if (m_AniExport != null)
            {
                return m_AniExport.GetAnimLengthFrame(animName);
            }
            return 0;
        }
        /// <summary>
        /// 构建动画
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public LSAnimator ConstructAnimator(LSAnimationData data, bool fromActing = false)
        {
            // Keeps one animator per animation name and reuses it on later calls, so an animator's
            // state carries over from one play to the next.
            LSAnimator sampler;
            if (!dictAnimator.TryGetValue(data.AnimName, out sampler))
            {
                // A new animator gets OnRefreshBoxTransformByAnim_opt as the callback that poses
                // boxes from its layers.
                sampler = new LSAnimator(Parent.EntityWorld, data, OnRefreshBoxTransformByAnim_opt);
                dictAnimator.Add(data.AnimName, sampler);
            }

            // 处理技能阶段里配置的动画，如果是技能阶段里配置的则不需要注入通知动作结束事件的按钮
            // 在 Acting 里使用 LSActingPlayAnimation Callback OnRefreshBoxTransformByActing 
            if (!fromActing)
                sampler.AnimtionEndCallback(OnAnimationEnd);

            // ClearAnimSpeed is attached again on every call, whether the animator is new or
            // cached.
            sampler.ClearSpeedCallback(ClearAnimSpeed);

            return sampler;
        }

        /// <summary>
        /// Only one animation plays at a time. The list is cleared first, so an unknown name leaves
        /// nothing playing and keeps the previous m_skillID. Nothing is cleared when the export is
        /// missing.
        /// </summary>
        public void PlayAnim(string animName, int skillID = 0, bool fromActing=false)
        {
            if (m_AniExport == null || lstCurrentAnim == null)
                return;

            // 播放新的动画，清理全部
            lstCurrentAnim.Clear();
            LSAnimationData data;
            if (m_AniExport.dictAnims.TryGetValue(animName, out data))
            {
                this.m_skillID = skillID;
                var animp = ConstructAnimator(data, fromActing);
                lstCurrentAnim.Add(animp);
                animp.Start();
            }
        }

        /// <summary>
        /// Lists only attack boxes whose names contain "PenZhuang", followed by the body box when
        /// there is one.
        /// </summary>
        public string LogBoxData()
        {
            string str="";
            foreach (var item in dictAttackBoxes.Values)
            {
                if(item.boxName.Contains("PenZhuang"))
                str +=
                    string.Format("LSmodel Intersects before cBox:{0} \r\n", item.ToString());
            }
            if (this.bodyBox != null)
                str += 
                    string.Format("LSmodel Intersects before cBox:{0} \r\n", bodyBox.ToString());

            return str;
        }
        /// <summary>
        /// 播放全部动画
        /// </summary>
        public void PlayAllAnim()
        {
            // Every animation in the export starts together, each with the OnAnimationEnd
            // callback. Without an export the list is simply left empty.
            lstCurrentAnim.Clear();
            if (m_AniExport != null)
            {
                foreach (var kv in m_AniExport.dictAnims)
                {
                    var animp = ConstructAnimator(kv.Value);
                    lstCurrentAnim.Add(animp);
                    animp.Start();
                }
            }
        }
        /// <summary>
        /// 角色是否有动作包围盒
        /// </summary>
        /// <returns></returns>
        public bool IsBoxHasAnimation()
        {
            // Requires a loaded export, because m_AniExport is not null-checked.
            return m_AniExport.dictAnims.Count > 0;
        }

        /// <summary>
        /// 修改动画的播放速度
        /// </summary>
        /// <param name="speed"></param>
        public void ModifyAnimSpeed(int modifier, int speed)
        {
            // Each modifier key holds one per-mille factor, and a new value for a key replaces the
            // old one. ModifyAnimSpeed(0, 0) stops animation while key 0 stays set.
            if (speedFactors.ContainsKey(modifier))
            {
                speedFactors[modifier] = speed;
            }
            else
            {
                speedFactors.Add(modifier, speed);
            }
            RefreshFinalAnimSpeed();
        }

        /// <summary>
        /// 清掉动画播放速度
        /// </summary>
        /// <param name="modifyer"></param>
        public void ClearAnimSpeed(int modifyer)
        {
            // Also attached to every animator as its speed-clear callback. Removing a key that is
            // absent changes nothing, but the speed is recomputed anyway.
            if (speedFactors != null)
            {
                speedFactors.Remove(modifyer);
                RefreshFinalAnimSpeed();
            }
        }

        /// <summary>
        /// Drops every speed factor, so the animation plays at its own speed again.
        /// </summary>
        public void ClearAnimSpeed()
        {
            // With no factors left, RefreshFinalAnimSpeed sets finalAnimSpeed back to 1000.
            if (speedFactors != null)
            {
                speedFactors.Clear();
                RefreshFinalAnimSpeed();
            }
        }

        /// <summary>Speed factor keys other components follow; TRANSFORM (key 0, the hit stop) also holds movement.</summary>
        public enum DependType
        {
            TRANSFORM = 0,
        }

        /// <summary>
        /// 根据modifyer获取speedFactors
        /// </summary>
        /// <param name="modifyer"></param>
        public int GetSpeedFactors(int modifyer)
        {
            // A key that is absent reads as 1000 (normal speed), not 0.
            int speed = 0;
            if (speedFactors.TryGetValue(modifyer,out speed))
            {
                return speed;
            }
            return 1000;
        }

        /// <summary>
        /// 刷新动作播放速度
        /// </summary>
        public void RefreshFinalAnimSpeed()
        {
            // Multiplies all factors in per-mille, with integer division after each step. Factors
            // 500 and 300 give 1000*500/1000 = 500, then 500*300/1000 = 150. Two factors of 333
            // give 333, then 110889/1000 = 110, so truncation builds up. Each intermediate product
            // must fit in an int.
            finalAnimSpeed           = 1000;
            foreach (var modifier in speedFactors)
            {
                finalAnimSpeed *= modifier.Value;
                finalAnimSpeed /= 1000;
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("RefreshFinalAnimSpeed finalAnimSpeed *= {0}", modifier.Value), Parent.EntityWorld, GameLogModule.lockstep);
                }
            }

            // While the entity is under prediction control, the logic speed still changes but
            // Visual and the effects keep their old speed.
            if(!Parent.IsInPredictControl())
            {
                if(Parent.Visual !=null)
                    Parent.Visual.SetAnimSpeed(finalAnimSpeed);
                for (int i = 0; i < lstSlowEffect.Count; i++)
                {
                    if(lstSlowEffect[i] != null)
                    {
                        // Effects get a float ratio: 150 becomes 0.15.
                        lstSlowEffect[i].DoSpeedScale(finalAnimSpeed / 1000.0f);
                    }
                }
            }
        }


        /// <summary>
        /// 根据box的name找box（支舰和机器的受击box）
        /// </summary>
        /// <param name="name">name</param>
        /// <returns></returns>
        public LSBox GetBoxByName(string name)
        {
            // Looks in the attack boxes first, then compares with the body box name. Any other
            // name throws. The body box must exist when the name is not an attack box.
            LSBox bodyBox;
            if (dictAttackBoxes.TryGetValue(name, out bodyBox))
            {
                return bodyBox;
            }
            else if (this.bodyBox.boxName == name)
            {
                return this.bodyBox;
            }
            throw new Exception("box not found");
        }

        //性能优化
        public LSBox GetBoxByName_opt(string name)
        {
            // Same lookup as GetBoxByName, except that a missing body box logs an error and
            // returns null instead of throwing; a name that matches nothing still throws.
            LSBox bodyBox = null;
            
            if (!dictAttackBoxes.TryGetValue(name, out bodyBox))
            {
                if (this.bodyBox == null)
                {
                    LSLog.LogError(String.Format("BuddyID:{0} 的受击盒获取不到", Parent.BuddyID));
                    return null;
                }
                if (this.bodyBox.boxName == name)
                {
                    return this.bodyBox;
                }
                throw new Exception("box not found");
            }
            return bodyBox;
        }

        /// <summary>
        /// Falls back to the entity position when the name does not resolve to an attack box.
        /// </summary>
        public LSVector GetAttackBoxPos(string name)
        {
            LSBox bodyBox = GetAttackBox(name);
            if (bodyBox == null)
            {
                return Parent.Transform.Pos;
            }
            return bodyBox._center;
        }

        /// <summary>
        /// Falls back to the entity position when there is no body box.
        /// </summary>
        public LSVector GetBodyBoxPos()
        {
            if (this.bodyBox == null)
            {
                return Parent.Transform.Pos;
            }
            return this.bodyBox._center;
        }

        /// <summary>
        /// 根据box的name找box
        /// </summary>
        /// <param name="name">name</param>
        /// <returns></returns>
        public LSBox GetAttackBox(string name)
        {
            // Null or empty names return null. A path keeps only its last segment: "Root/Bip001 R
            // Hand" becomes "Bip001 R Hand". If that is not a key, every "001" is replaced with
            // "01", giving "Bip01 R Hand". This fallback only applies to names that contained '/'.
            if (string.IsNullOrEmpty(name))
                return null;
            int last = name.LastIndexOf('/');
            if (last != -1)
            {
                name = name.Substring(last + 1);
                if (!dictAttackBoxes.ContainsKey(name))
                {
                    name = name.Replace("001", "01");
                }
            }

            LSBox bodyBox;
            if (dictAttackBoxes.TryGetValue(name, out bodyBox))
            {
                return bodyBox;
            }
            return null;
        }

        /// <summary>
        /// 修改包围盒角度(只用于机器兵)
        /// </summary>
        /// <param name="r"></param>
        public void SetAllBoxRotation(LSVector r)
        {
            // Only the body box rotation is set; attack boxes are left unchanged.
            if (bodyBox == null)
                return;

                bodyBox.rotation = r;
        }

        /// <summary>
        /// 动作播放结束回调
        /// </summary>
        /// <param name="animName"></param>
        public void OnAnimationEnd(string animName)
        {
            // 清理相关的特效，声音等
            ClearWhileAniEndEffect(animName);
            // 同时通知 BehaviorData
            if (Parent.Behavior != null)
            {
                // Runs after the animation's effects have been stopped, so Behavior sees the end
                // with those effects already gone.
                Parent.Behavior.OnAnimationEnd(animName);
            }
        }

        /// <summary>
        /// Stops every effect filed under the animation name and then drops the entry, so a second
        /// call for the same name does nothing.
        /// </summary>
        public void ClearWhileAniEndEffect(string animName)
        {
            if (dictClearWhileAniEndEffect != null && animName != null)
            {
                if (dictClearWhileAniEndEffect.ContainsKey(animName))
                {
                    for (int i = 0; i < dictClearWhileAniEndEffect[animName].Count; ++i)
                    {
                        dictClearWhileAniEndEffect[animName][i].Stop();
                    }
                    dictClearWhileAniEndEffect.Remove(animName);
                }
            }
        }

        /// <summary>
        /// Same as ClearWhileAniEndEffect, for effects filed under an acting name.
        /// </summary>
        public void ClearWhileActingEndEffect(string actingName)
        {
            if (dictClearWhileActingEndEffect != null && actingName != null)
            {
                if (dictClearWhileActingEndEffect.ContainsKey(actingName))
                {
                    for (int i = 0; i < dictClearWhileActingEndEffect[actingName].Count; ++i)
                    {
                        dictClearWhileActingEndEffect[actingName][i].Stop();
                    }
                    dictClearWhileActingEndEffect.Remove(actingName);
                }
            }
        }

        /// <summary>
        /// 刷新动作模型受击盒/攻击盒
        /// </summary>
        /// <param name="boxData"></param>
        private void OnRefreshBoxTransform_opt(ActingAttackBoxLayer boxData)
        {
            // Poses one box from the current key frame of an acting box layer.
            string boxName = boxData.name;
            LSActingAttackBox frame = boxData.curKF;
            LSBox ls_box = null;
            // Hit-box layers drive the body box. Other layers resolve an attack box by name
            // through GetBoxByName_opt, which can throw or return null.
            if (boxData.isHitBox)
            {
                ls_box = bodyBox;
            }
            else
            {
                // 根据名字，（若没有在LSBoxManager记录则有异常？）
                ls_box = GetBoxByName_opt(boxName);
            }
            // ReversBone inverts the facing used for all mirroring below.
            bool face = Parent.Transform.FaceRight;
            if (Parent.Transform.ReversBone)
                face = !face;
            bool mirror = Parent.Transform.Mirror;
            bool matchFace = Parent.Transform.matchFace;
            bool bFlip = Parent.Transform.bFlip;
            LSVector center = frame.m_vecCenter;
            LSVector rotation = frame.m_vecRotation;
            // For the body box only the rotation is mirrored when facing left. Its x is mirrored
            // later in RefreshBoxTransform, and its scale is left as it is.
            if (boxData.isHitBox)
            {
                if (face == false)
                {
                    rotation.y = -rotation.y;
                    rotation.z = -rotation.z;
                }

                ls_box.rotation = rotation;
            }
            else
            {
                //默认都面右
                if (matchFace == false)
                {
                    if (Parent.Kind == (int)ELSEntityKind.Mecha || Parent.Kind == (int)ELSEntityKind.MechaSoldier)
                    {
                        if (mirror)
                        {
                            if (face == false)
                            {
                                // 机甲兵镜像且朝左的骨骼则X坐标需要修正
                                center.x = -center.x;
                                rotation.y = -rotation.y;
                                rotation.z = -rotation.z;
                            }
                        }
                        else
                        {
                            if (face == true)
                            {
                                // 机甲兵非镜像且朝右的骨骼则X坐标需要修正
                                center.x = -center.x;
                                rotation.y = -rotation.y;
                                rotation.z = -rotation.z;
                            }
                        }
                        if (bFlip)
                        {
                            center.x = -center.x;
                            center.z = -center.z;
                            rotation.y = -rotation.y;
                            rotation.z = -rotation.z;
                        }
                    }
                    else
                    {
                        if (face == false)
                        {
                            center.x = -center.x;
                            rotation.y = -rotation.y;
                            rotation.z = -rotation.z;
                        }
                    }
                }

                ls_box.rotation = rotation;
                ls_box.SetRealScale(frame.m_vecRealScale);
                // Extents are kept at half the real scale: a real scale of (2,4,2) gives extents
                // (1,2,1).
                ls_box._extents = ls_box.realScale / 2;
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("【LSBox】1 SetRealScale name:{0} owner:{1} realScale:{2}", ls_box.boxName, Parent.BuddyID, frame.m_vecRealScale.ToString()), EntityWorld, GameLogModule.lockstep);
                }
            }

            // SetPosition is skipped when the frame centre equals the box's initPosition.
            if (ls_box.initPosition != center)
            {
                ls_box.SetPosition(center);
            }


            if (PredictLogManager.GetInstance().PredictPosLog)
            {
                if (boxData.name.Contains("PenZhuang"))
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("OnRefreshBoxTransform_opt [PengZhuang]:{0} Pos:{1} Scale:{2}", boxData.name, ls_box.position.GetPrintString(), ls_box.boxScale.GetPrintString()));
                }
            }

            // Axes are copied from the frame without any mirroring.
            ls_box._xAxis = frame.m_vecXAxis;
            ls_box._yAxis = frame.m_vecYAxis;
        }

        /// <summary>
        /// 动作模型受击盒/攻击盒
        /// </summary>
        /// <param name="boxData"></param>
        public void OnRefreshBoxTransformByActing_opt(ActingAttackBoxLayer boxData)
        {
            OnRefreshBoxTransform_opt(boxData);
            // The acting plays after this model's Update has placed the boxes, so the box is
            // placed in the world again before the collision test of this frame.
            RefreshBoxTransform();
        }

        /// <summary>
        /// 动作模型受击盒/攻击盒
        /// </summary>
        /// <param name="aniLayer"></param>
        private void OnRefreshBoneTransform_opt(LSAnimationLayer aniLayer)
        {
            // Poses a box from an animation layer's current key frame. The mirroring rules are the
            // same as in OnRefreshBoxTransform_opt. Here, though, extents come from the frame, and
            // the position is always set.
            string boxName = aniLayer.boxName;
            KeyFrame frame = aniLayer.curKf;

            // The box is resolved once and cached on the layer. GetBoxByName throws if the name
            // matches no box.
            if (aniLayer.lsBox == null)
                aniLayer.lsBox = GetBoxByName(boxName);
            LSBox ls_box = aniLayer.lsBox;

            var instance = Parent;
            var transform = instance.Transform;

            bool face = transform.ReversBone ? !transform.FaceRight : transform.FaceRight;
            bool mirror = transform.Mirror;
            bool matchFace = transform.matchFace;
            bool bFlip = transform.bFlip;
            LSVector center = frame._center;
            LSVector rotation = frame.rotation;
            if (aniLayer.isHitBox)
            {
                if (face == false)
                {
                    rotation.y = -rotation.y;
                    rotation.z = -rotation.z;
                }
                ls_box.rotation = rotation;

            }
            else
            {
                //是否面右
                if (matchFace == false)
                {
                    if (instance.Kind == (int)ELSEntityKind.Mecha || instance.Kind == (int)ELSEntityKind.MechaSoldier)
                    {
                        if (mirror)
                        {
                            if (face == false)
                            {
                                // 机甲兵镜像且朝左的骨骼则X坐标需要修正
                                center.x = -center.x;
                                rotation.y = -rotation.y;
                                rotation.z = -rotation.z;
                            }
                        }
                        else
                        {
                            if (face == true)
                            {
                                // 机甲兵非镜像且朝右的骨骼则X坐标需要修正
                                center.x = -center.x;
                                rotation.y = -rotation.y;
                                rotation.z = -rotation.z;
                            }
                        }
                        if (bFlip)
                        {
                            center.x = -center.x;
                            center.z = -center.z;
                            rotation.y = -rotation.y;
                            rotation.z = -rotation.z;
                        }
                    }
                    else
                    {
                        if (face == false)
                        {
                            center.x = -center.x;
                            rotation.y = -rotation.y;
                            rotation.z = -rotation.z;
                        }
                    }
                }
                ls_box.rotation = rotation;
                ls_box.SetRealScale(frame._realScale);
                ls_box.SetExtentsScale(frame._extents);
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("【LSBox】2 SetRealScale name:{0} owner:{1} realScale:{2}", ls_box.boxName, instance.BuddyID, frame._realScale.ToString()), instance.EntityWorld, GameLogModule.lockstep);
                }
            }

            ls_box.SetPosition(center);

            ls_box._xAxis = frame._xAxis;
            ls_box._yAxis = frame._yAxis;
        }

        /// <summary>
        /// When the current acting has key frames for this box name, the acting owns the box and
        /// this animation layer is ignored for that tick. BehaviorData is used without a null
        /// check.
        /// </summary>
        private void OnRefreshBoxTransformByAnim_opt(LSAnimationLayer aniLayer)
        {
            // 判断当前序列帧里是否播放了 Acting 里的动作包围盒动画，如果播了则优先使用
            var behavior = Parent.BehaviorData;
            var acting = behavior.CurActing;
            if (acting != null && acting.m_ActingData != null)
            {
                if (acting.dictAttackBoxFrame != null  && acting.dictAttackBoxFrame.ContainsKey(aniLayer.boxName))
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("OnRefreshBoxTransformByAnim_opt return", Parent.EntityWorld, GameLogModule.lockstep);
                    }
                    
                    return;
                }
            }
            OnRefreshBoneTransform_opt(aniLayer);
        }
        #endregion

        #region 处理动画同步的特效，音效
        /// <summary>
        /// Subscribed to every effect that passes through OnEffectActived. It removes the effect
        /// from the slowed list only; entries filed under animation or acting end stay until those
        /// ends clear them.
        /// </summary>
        private void OnEffectDestory(LSEffect effect)
        {
            lstSlowEffect.Remove(effect);
        }
        /// <summary>
        /// 特效进入激活状态时执行
        /// </summary>
        /// <param name="effect">特效控制类</param>
        /// <param name="effectParam">特效播放参数</param>
        private void OnEffectActived(LSEffect effect, EffectPlayParam effectParam)
        {
            // 是否受动作速度影响
            if (effectParam.bSlowByAni)
                lstSlowEffect.Add(effect);

            // 是否依赖动作播放 目前动画 序列帧两种
            if (effectParam.bNeedClearWhileAniEnd && !string.IsNullOrEmpty(effectParam.strAniName))
            {
                // Animation end takes precedence: an effect flagged for both animation end and
                // acting end is filed only under the animation name.
                if (dictClearWhileAniEndEffect.ContainsKey(effectParam.strAniName))
                {
                    dictClearWhileAniEndEffect[effectParam.strAniName].Add(effect);
                }
                else
                {
                    List<LSEffect> lstEffect = new List<LSEffect>();
                    lstEffect.Add(effect);
                    dictClearWhileAniEndEffect.Add(effectParam.strAniName, lstEffect);
                }
            }
            else if (effectParam.bNeedClearWhileActingEnd && !string.IsNullOrEmpty(effectParam.strActingName))
            {
                // Effects filed here are stopped by ClearWhileActingEndEffect for this acting
                // name.
                if (dictClearWhileActingEndEffect.ContainsKey(effectParam.strActingName))
                {
                    dictClearWhileActingEndEffect[effectParam.strActingName].Add(effect);
                }
                else
                {
                    List<LSEffect> lstEffect = new List<LSEffect>();
                    lstEffect.Add(effect);
                    dictClearWhileActingEndEffect.Add(effectParam.strActingName, lstEffect);
                }
            }

            // 当特效销毁时执行
            effect.OnDestory += OnEffectDestory;
        }
        /// <summary>
        /// Forwards a skill trigger to the entity's Behavior, which must exist.
        /// </summary>
        public void SelfTrigger(SkillLevelBaseData levelData, int index, string funcName)
        {
            Parent.Behavior.OnSkillTriggerEvent(levelData, index, funcName);
        }
        /// <summary>
        /// Does nothing when the entity has no LSSummonComp.
        /// </summary>
        public void SummonTrigger(SkillLevelBaseData levelData, int index, string funcName)
        {
            LSSummonComp comp = Parent.GetComponent<LSSummonComp>();
            if (comp == null)
                return;
            comp.OnSkillTriggerEvent(levelData, index, funcName);
        }
        /// <summary>
        /// Does nothing when the entity has no LSMissileLauncher.
        /// </summary>
        public void MissileTrigger(SkillLevelBaseData levelData, int index, string funcName)
        {
            LSMissileLauncher launcher = Parent.GetComponent<LSMissileLauncher>();
            if (launcher == null)
                return;
            launcher.OnSkillTriggerEvent(levelData, index, funcName);
        }
        #endregion
        /// <summary>
        /// Copies snapshot state from another model; when HasOverwrite reports true for this
        /// instance, nothing happens. Each collection becomes null when the source's is null.
        /// Otherwise it is created if missing and its entries are overwritten. lstCurrentAnim and
        /// m_AniExport are not copied here; Overwrite_Custom rebuilds them.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if (HasOverwrite(this))
                return;

            if(other is LSModel)
            {
                var model = other as LSModel;
                #region bodyBox  
                if (model.bodyBox == null)
                {
                    this.bodyBox = null;
                }
                else
                {
                    if (this.bodyBox == null) this.bodyBox = new LSBox();
                    this.bodyBox.Overwrite(model.bodyBox);

                }
                #endregion
                #region dictAttackBoxes  Dictionary<string, LSBox>
                if (model.dictAttackBoxes == null)
                {
                    this.dictAttackBoxes = null;
                }
                else
                {
                    if (this.dictAttackBoxes == null) this.dictAttackBoxes = new Dictionary<string, LSBox>();
                    this.dictAttackBoxes.Overwrite(model.dictAttackBoxes);

                }
                #endregion
                #region speedFactors  Dictionary<int, int>
                if (model.speedFactors == null)
                {
                    this.speedFactors = null;
                }
                else
                {
                    if (this.speedFactors == null) this.speedFactors = new Dictionary<int, int>();
                    this.speedFactors.Overwrite(model.speedFactors);

                }
                #endregion
                // finalAnimSpeed is copied as a value, not recomputed, so Visual and the slowed
                // effects are not updated here.
                this.finalAnimSpeed = model.finalAnimSpeed;
                this.m_skillID = model.m_skillID;
                this.modelName = model.modelName;
                #region dictAnimator  Dictionary<string, LSAnimator>
                if (model.dictAnimator == null)
                {
                    this.dictAnimator = null;
                }
                else
                {
                    if (this.dictAnimator == null) this.dictAnimator = new Dictionary<string, LSAnimator>();
                    // dictAnimator must be refreshed before Overwrite_Custom, which takes the
                    // current animators from it.
                    this.dictAnimator.Overwrite(model.dictAnimator);

                }
                #endregion
            }
            base.Overwrite(other);
            // Runs last, after modelName and dictAnimator have been copied, because it reloads the
            // export by name and rebuilds the playing list from those animators.
            this.Overwrite_Custom(other);
        }
    }
}
