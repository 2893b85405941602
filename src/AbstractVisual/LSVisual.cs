/*
 * Base visual component of an entity, holding its main and model objects, load and camera flags
 * and its template data. It offers many virtual rendering, animation, material and positioning
 * calls that do nothing or return fixed values here. Init registers OnPreLoadOK for MSG_LOADOVER,
 * the message LSPreload sends through the parent once preloading ends, and OnPreLoadOK sets
 * loadFinished. Template data is read on Init and again on each reuse from a pool. Recycling
 * clears loadFinished and the face-direction delegate, so the next use starts with no handlers and
 * an unfinished load.
 */
using UnityEngine;
using GameData;
using BattleLogic;
using System;
using System.Collections.Generic;

namespace AbstractVisual
{
    public class LSVisual : LSVisualComponent
    {
        public bool EnableDamageVisual = false;
        #region 销毁 释放


        object mainObj;
        /// <summary>
        /// Plain get and set over mainObj with no side effects.
        /// </summary>
        public object MainObj
        {
            get
            {
                return mainObj;
            }
            set
            {
                mainObj = value;
            }
        }

        public object ModelObj
        {
            get
            {
                return modelObj;
            }
            set
            {
                if (value == null)
                {
                    modelObj = null;
                }

                modelObj = value;
            }
        }

        // 引擎的基类
        public override void Destroy()
        {
            base.Destroy();
        }

        #endregion
        /// <summary>
        /// Auto-property, virtual so that a subclass can back it with its own transform object.
        /// </summary>
        public virtual object MainTrans
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for ModelObj; it is protected, so subclasses read it directly without the
        /// property.
        /// </summary>
        protected object modelObj = null;

        private bool _activte = false;

        protected bool active
        {
            get
            {
                return this._activte;
            }
            set
            {
                this._activte = value;
            }
        }

        protected bool activeSetCameraTarget = false;
        public bool ActiveSetCameraTarget
        {
            get
            {
                return activeSetCameraTarget;
            }
            set
            {
                activeSetCameraTarget = value;
            }

        }

        /// <summary>
        /// Becomes true on the first OnPreLoadOK and, in this class, returns to false only in
        /// ResetOnRecycleByPool.
        /// </summary>
        protected bool loadFinished = false;

        protected bool enableVisualUpdate = true;
        /// <summary>
        /// Write-only property: callers switch visual updating on or off, while reads go through
        /// the protected field.
        /// </summary>
        public bool EnableVisualUpdate
        {
            set
            {
                this.enableVisualUpdate = value;
            }
        }

        /// <summary>
        /// Starts empty for each instance and, being protected, is reached directly by derived
        /// classes.
        /// </summary>
        protected Dictionary<int, int> scaleFactors = new Dictionary<int, int>();

        /// <summary>
        /// Template data for Parent.TemplateID, set in Init and InitOnGetFromPool. It stays null
        /// when the id is 0 at Init or when no template is found, and GetBrokenAdsorb checks for
        /// that.
        /// </summary>
        protected EntityTplData tplData;
        
        public bool IsSlink = false;

        public override void Init(LSGame game, object obj)
        {

            base.Init(game, obj);

            // Registration happens before the template check, so even an entity with TemplateID 0
            // receives the load-over message.
            base.RegisterMsg(LSConstValue.MSG_LOADOVER, new MsgCallback<string>(this.OnPreLoadOK));

            // TemplateID 0 leaves tplData unset, so GetBrokenAdsorb returns false for such an
            // entity.
            if (Parent.TemplateID == 0)
                return;
            tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
        }

        public override void InitOnGetFromPool(object param)
        {
            // Looks the template up again because the parent's TemplateID may differ from the last
            // use. Unlike Init, this path has no check for id 0.
            tplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID);
        }

        public override void ResetOnRecycleByPool()
        {
            loadFinished = false;
            // Drops every subscriber of OnFaceRightChangeInVisual, so handlers from the previous
            // use are not called after reuse.
            OnFaceRightChangeInVisual = null;
        }

        public virtual void OnPreLoadOK(string strAniName)
        {

            // Repeated load-over messages are ignored, so only the first flips loadFinished;
            // strAniName is not read here.
            if (loadFinished)
                return;
            loadFinished = true;
        }

        /// <summary>
        /// 动画是否激活
        /// </summary>
        /// <returns></returns>
        public virtual bool IsAniActive()
        {
            // Returns false here, so callers treat the animation as inactive until a subclass
            // overrides this.
            return false;
        }

        /// <summary>
        /// 不被系绳遮挡
        /// </summary>
        /// <returns></returns>
        public virtual bool GetBrokenAdsorb()
        {
            if (tplData != null)
            {
                // Any value of 1 or more counts as true: nBrokenAdsorb 0 gives false, while 1 or 3
                // give true. A missing template also gives false.
                return (tplData.nBrokenAdsorb >= 1 ? true : false);
            }
            return false;
        }

        public virtual void PlayAnim(string aniName, float normalizedTime = 0f)
        {
        }

        public virtual void PlayCrossFade(string aniName, float normalizedTransitionDuration, float normalizedTime = 0f)
        {
        }

        public virtual void SetActive(bool active)
        {
        }
        public virtual void SetPos(LSVector pos, bool setPosNow = false, bool bLerpMove = false)
        {
        }


        public virtual void SetPos(LVector3 pos, bool setPosNow = false)
        {
        }

        public virtual void SetMainLogicPosObj()
        {
        }

        public virtual void SetPosDirect()
        {
        }



        public virtual void AjustRotation(object traceTarget, int rotationSpeed)
        {
        }

        public virtual void AjustRotationXAndZ(object traceTarget, int rotationSpeed)
        {
        }
        public virtual LVector3 GetU3DPos()
        {
            // Returns LVector3.zero here, so callers see the origin until a subclass reports a
            // real position.
            return LVector3.zero;
        }

        public virtual void SetScaleVisual(LSVector scale)
        {
        }

        public virtual void SetRotation(LSVector rotation)
        {
        }

        public virtual void SetAnimSpeed(int speed)
        {
        }

        //设置钢铁侠霸体颜色
        public virtual void SetRendererSteadyShieldColor(bool InSteady)
        {
        }

        public virtual void SetRendererMaterialOutline(float outline)
        {
        }
        //设置displacement
        public virtual void SetRendererMaterialLineAdjustColor(LColor color)
        {
        }


        public virtual void SetRendererMaterialTwinkleColor(LColor color)
        {
        }

        public virtual void SetRendererMaterialColor(LColor color)
        {
        }

        //设置模型颜色的接口 : isAdd标示当前透明度是基于当前透明度的基础上进行改变还是直接赋值
        public virtual void SetRendererMaterialAlpha(float alpha, bool isAdd = false)
        {
        }

        //在一定时间内将entity的visual从当前透明度变更到指定透明度
        public virtual void DoLastAlpha(float fTime)
        {
        }

        public virtual void DoParentAlpha(float fValue)
        {
        }

        public virtual void ClearAlpha()
        {
        }

        public virtual void RotateToVelDirection()
        {
        }

        public virtual void ClearSlinkState()
        {
        }

        public virtual void SetHeightClipByPos()
        {
        }

        public virtual void SetHeightClip(float _clip)
        {
        }

        /// <summary>
        /// 变版方法
        /// </summary>
        /// <param name="nTplID"></param>
        public virtual bool ShapeShifting(int nTplID)
        {
            // Looks up the template for nTplID but returns true whether or not a template is
            // found.
            EntityTplData entityTempData = DataLayer.Instance.entityTempData.GetEntityTempByID(nTplID);

            return true;
        }


        /// <summary>
        /// 恢复变版
        /// </summary>
        /// <param name="nTplID"></param>
        public virtual bool ResumeShapeShifting(int nTplID)
        {
            // Follows the same pattern as ShapeShifting: it fetches template nTplID and reports
            // success regardless of the result.
            EntityTplData poEntityTemp = DataLayer.Instance.entityTempData.GetEntityTempByID(nTplID);
            return true;
        }

        public virtual void SetChildNodeActive(bool active, string nodePath)
        {
        }

        public virtual bool IsActive() { return true; }


        public virtual void SetLocalEulerAngles(LVector3 vec3)
        {

        }

        /// <summary>
        /// 显示角色身上可点击提示按钮
        /// </summary>
        /// <param name="strPrompt">可以交互对象的名字</param>
        /// <param name="useType">使用方式</param>
        public virtual void ShowPromptUI(string strPrompt, int useType)
        {
        }

        public virtual string GetTransformName()
        {
            return string.Empty;
        }

        /// <summary>
        /// 开始播放视频
        /// </summary>
        public virtual bool PlayVideoStart(string strVideoAsset)
        {
            // Returns false here, meaning no video was started.
            return false;
        }

        /// <summary>
        /// 视频播放结束
        /// </summary>
        public virtual void PlayVideoEnd()
        {
        }

        /// <summary>
        /// 检测视频asset id是否合法
        /// </summary>
        public virtual bool CheckVideoAsset(string strVideoAsset)
        {
            return false;
        }

        /// <summary>
        /// 是否隐藏技能特效。如果需要隐藏，则把替换材质
        /// </summary>
        /// <returns></returns>
        public virtual bool IsHideActionEffect()
        {
            return false;
        }

        /// <summary>
        /// 角色收集能量效果
        /// </summary>
        /// <param name="isPlay"></param>
        public virtual void PlayCollectEnergyBlink(bool isPlay)
        {
        }

        /// <summary>
        /// 角色震动
        /// </summary>
        public virtual void StartRoleShake()
        {
        }

        ///<summary>
        ///控制角色的表面整体发光闪烁,颜色变为白色
        ///</summary>
        public virtual void StartRedYellowBlink(bool isStart)
        {
        }

       


        public virtual void StartBeHitEffect(XplCommon.AttackPhysEffect.BeHitEffect effect)
        {
        }

        public virtual void SetZRenderQ(int renderQueue)
        {
        }

        /// <summary>
        /// 绘制战斗技能结构
        /// </summary>
        /// <param name="posList">结构相对于角色的点列表</param>
        public virtual void DrawLine(List<LSVector> posList)
        {
        }

        /// <summary>
        /// 角色死亡效果
        /// </summary>
        public virtual void SetDeathEffectShader()
        {
        }

        /// <summary>
        /// 设置拉伸特效的锚点
        /// </summary>
        public virtual void SetStretchEffectAnchor(float anchor)
        {
        }

        /// <summary>
        /// 设置拉伸特效的特效路径
        /// </summary>
        public virtual void SetStretchParticlePath(string particlePath)
        {
        }

        /// <summary>
        /// 设置拉伸特效的特效大小
        /// </summary>
        public virtual void SetParticleScale(int scale)
        {
        }

        /// <summary>
        /// 生贝复活旗子旗
        /// </summary>
        public virtual void ShowReviveEffect()
        {
        }

        /// <summary>
        /// 增加边缘光
        /// </summary>
        /// <param name="rim">颜色混合程度(0-1)</param>
        /// <param name="power">边缘光透明度</param>
        /// <param name="color">边缘光颜色</param>
        public virtual void SetFresnelShaderEffect(float rim, float power, LColor color)
        {

        }

        /// <summary>
        /// 把第一个CartoonRender的信息保存起来
        /// </summary>
        public virtual void CacheCartoonRenderInfo()
        {
        }

        /// <summary>
        /// 获取和另外visual相比谁渲染深度更大
        /// </summary>
        public virtual int CompareVisualDepthTo(LSVisual other)
        {
            // Compares only the z of the two parents' positions. Self z 2 against other z 5 gives
            // a negative result, and equal z gives 0. other, both Parents and their Transforms
            // must be non-null.
            LSVector selfPos = this.Parent.Transform.Pos;
            return selfPos.z.CompareTo(other.Parent.Transform.Pos.z);
        }

        /// <summary>
        /// Delegate for face-direction changes, cleared in ResetOnRecycleByPool so that a pooled
        /// visual starts with no subscribers.
        /// </summary>
        public LSDelegate<bool> OnFaceRightChangeInVisual;

    }
}
