/*
 * Owns one game's active warning effects. Each ActiveEffect overload copies a template's warning
 * settings into a WarningEffectParam, creates an LSWarningEffect through the class factory, and
 * adds it to m_listEffect. UpdateLockstep advances every live effect by one tick and drops the
 * ones already marked destroyed, so an effect that finishes during one call is removed on the
 * next. DestoryEffect and ClearAllEffect only mark effects through Finalized and never run the
 * finish callback.
 */
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    public class LSWarningEffectManager : LSBase
    {
        protected List<LSWarningEffect> m_listEffect;

        public LSWarningEffectManager(LSGame game) : base(game)
        {
            m_listEffect = new List<LSWarningEffect>();
        }

        public virtual bool Initialized()
        {
            // Replaces the list from the constructor with a new empty one, so effects held before
            // this call are no longer updated or cleared here.
            m_listEffect = new List<LSWarningEffect>();
            return true;
        }

        public override void Destroy()
        {
            ClearAllEffect();
            base.Destroy();
        }

        //! 激活警示特效
        public virtual LSWarningEffect ActiveEffect(GameData.XplActTemplate.StructActTemplate.FrameData.WarningEffect WarningEffect, LSEntity entity, Callback finishCallBack)
        {
            if (WarningEffect == null)
            {
                return null;
            }

            GameData.WarningEffectParam warningEffectParam = new GameData.WarningEffectParam();
            warningEffectParam.nShape = WarningEffect.m_nShape;
            warningEffectParam.radius = WarningEffect.m_fRadius;
            warningEffectParam.width = WarningEffect.m_fWidth;
            warningEffectParam.length = WarningEffect.m_fLength;
            warningEffectParam.nShowType = WarningEffect.m_nShowType;
            // Action templates give the show time as a float, which is multiplied by LS_FRAME_RATE
            // and truncated to int. The missile overload copies m_nShowTime as it is.
            warningEffectParam.time = (int)(WarningEffect.m_fShowTime * LSDefine.LS_FRAME_RATE);
            warningEffectParam.color = WarningEffect.m_cColor;
            warningEffectParam.isDefaultColor = WarningEffect.m_buseDefaultColor;
            warningEffectParam.relatePos = LSDataHelper.LSVector2U3DVector(WarningEffect.m_vecRelatePos);
            warningEffectParam.warningHideEffect = WarningEffect.m_bWarningHideEffect;

            return ActiveEffect(warningEffectParam, entity, finishCallBack);
        }

        public virtual LSWarningEffect ActiveEffect(GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.WarningEffect WarningEffect, LSEntity entity, Callback finishCallBack = null)
        {
            if (WarningEffect == null)
            {
                return null;
            }

            GameData.WarningEffectParam warningEffectParam = new GameData.WarningEffectParam();
            warningEffectParam.nShape = WarningEffect.m_nShape;
            warningEffectParam.radius = WarningEffect.m_fRadius;
            warningEffectParam.width = WarningEffect.m_fWidth;
            warningEffectParam.length = WarningEffect.m_fLength;
            warningEffectParam.nShowType = WarningEffect.m_nShowType;
            warningEffectParam.time = WarningEffect.m_nShowTime;
            warningEffectParam.color = WarningEffect.m_cColor;
            warningEffectParam.isDefaultColor = WarningEffect.m_buseDefaultColor;
            warningEffectParam.relatePos = LSDataHelper.LSVector2U3DVector(WarningEffect.m_vecRelatePos);
            warningEffectParam.warningHideEffect = WarningEffect.m_bWarningHideEffect;

            return ActiveEffect(warningEffectParam, entity, finishCallBack);
        }

        public virtual LSWarningEffect ActiveEffect(GameData.WarningEffectParam warningEffectParam, LSEntity entity, Callback finishCallBack)
        {
            if (warningEffectParam == null)
            {
                return null;
            }

            LSWarningEffect lsWarningEffect = AbstractVisual.LSClassFactory.Instance.CreateClass<LSWarningEffect>(game);
            
            lsWarningEffect.CreateEffect(warningEffectParam, entity, finishCallBack);
            // The returned effect is the handle a caller can pass to DestoryEffect.
            m_listEffect.Add(lsWarningEffect);
            return lsWarningEffect;
        }

        public virtual void UpdateLockstep()
        {
            if (m_listEffect != null)
            {
                // Walks backwards so that removing index i does not shift entries still to be
                // visited. Only live effects get Update and only marked ones are removed, so a
                // finalized effect is never updated and its callback fires once.
                for (int i = m_listEffect.Count - 1; i >= 0; i--)
                {
                    if (!m_listEffect[i].bDestory)
                    {
                        m_listEffect[i].Update();
                    }
                    else
                    {
                        var tempEffect = m_listEffect[i];
                        if(tempEffect.bDestory)
                        {
                            m_listEffect.Remove(tempEffect);
                        }
                    }
                }
            }
        }

        public virtual void DestoryEffect(LSWarningEffect warningEffect)
        {
            // Marks the effect for removal on the next UpdateLockstep without running its finish
            // callback. Null or already finalized effects are ignored.
            if (warningEffect != null && !warningEffect.bDestory)
                warningEffect.Finalized();
        }

        protected virtual void ClearAllEffect()
        {
            // Finalizes each effect, drops the references and then empties the list; Destroy calls
            // this before the base teardown.
            int nLen = m_listEffect.Count;
            for (int i = 0; i < nLen; i++)
            {
                m_listEffect[i].Finalized();
                m_listEffect[i] = null;
            }
            m_listEffect.Clear();
        }
    }
}
