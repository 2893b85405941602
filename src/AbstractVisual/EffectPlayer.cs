/*
 * Supplies an LSEffect whose members are virtual or overriding methods with empty bodies or fixed
 * results, so an instance does nothing on screen until a derived class overrides them. Two members
 * route to other members. FaceRight passes its flag to SetEffectFaceRight, and SetAutoStop passes
 * the negated flag to SetSelf. A subclass that overrides SetEffectFaceRight or SetSelf therefore
 * also changes what those LSEffect calls do. Both CreateEffect with an init record and Active
 * report success by returning true here.
 */
using UnityEngine;
using GameData;
namespace AbstractVisual
{
    /// <summary>
    /// 表现 持续一段时间魔方潮汐范式， 外部使用统一使用 LSEffect
    /// </summary>
    public class EffectPlayer : LSEffect
    {
        /// <summary>
        /// Returns true without reading ID, info or manager, so callers see creation as successful
        /// on this base type.
        /// </summary>
        public virtual bool CreateEffect(string ID, ref sEffectInit info, EffectManager manager)
        {
            return true;
        }
        public virtual void CreateEffect(string nEffectID, ref LVector3 vecPos, EffectManager manager, bool bSelf, bool mbornFaceRight = true)
        {

        }
        public virtual void SetEffectFaceRight(bool bFaceRight)
        {
        }
        public virtual void Update()
        {
        }
        public override void ResetTime()
        {
        }
        public override void DoSpeedScale(float fSpeedScale)
        {
        }
        // 设置3D 坐标
        public virtual void SetPos(LVector3 vecPos)
        {
        }
        public virtual bool Active()
        {
            return true;
        }
        public virtual void SetActive(bool bActive)
        {
        }
        public virtual void Finalized()
        {
        }
        public virtual void SetSelf(bool bSelf)
        {
        }
        public virtual void SetKeepTime(int nFrame)
        {
        }
        public override void SetKeepTime(float fTime)
        {
        }
        public virtual void SetLayer(string strLayer)
        {

        }
        public virtual void SetLayer(int nLayer)
        {

        }
        public virtual void SetPreRotationY(float fRotationY)
        {
        }
        public override void FaceRight(bool faceRight)
        {
            // FaceRight is the LSEffect entry point, and forwarding it keeps SetEffectFaceRight as
            // the one override point for both calls.
            SetEffectFaceRight(faceRight);
        }
        // 立马从3D世界销毁 ，Player的特性，以上方法都会无效
        public override void DestroyImm()
        {
        }
        public override void SetEnable(bool bEnable)
        {
        }
        public override void SetPreEnabel(bool bEnable, bool startPart = false)
        {
        }
        public override void SetParent(object parentTran)
        {
        }
        public override void SetAutoStop(bool autoStop)
        {
            // Inverts the flag: SetAutoStop(true) becomes SetSelf(false), and SetAutoStop(false)
            // becomes SetSelf(true).
            SetSelf(!autoStop);
        }
        public override void Stop()
        {
        }

        public override void SetUVProperty(float u, float v)
        {
        }

        public virtual void SetEffectHideOrShow(bool bActive)
        {
        }

        public override void SetDir(string dir)
        {
        }

        public virtual void StartParticleSystem()
        {

        }

        public override void ReplayParticle()
        {
        }

        public virtual void DoScale(int new_scale)
        {
        }

        public virtual void SetScale(float scale)
        {
        }

    }
}
