/*
 * Keeps one shared EffectManager, created through LSClassFactory and cleared by ReleaseInstance,
 * and declares the effect calls other code makes. The base versions do nothing: ActiveEffect
 * returns null, removal and loading change nothing, and Initialized always reports true, so
 * effects only play where these virtual members are overridden.
 */
using BattleLogic;
using GameData;
using UnityEngine;

namespace AbstractVisual
{
    public class EffectManager : IMsgPipe
    {
        private static EffectManager m_tSingleton = null;
        /// <summary>
        /// Each call replaces the stored instance; the previous one is dropped without Destroy
        /// being called on it.
        /// </summary>
        public static EffectManager CreateInstance()
        {
            if (m_tSingleton != null)
            {
                m_tSingleton = null;
            }

            m_tSingleton = LSClassFactory.Instance.CreateManager<EffectManager>();
            return m_tSingleton;
        }
        /// <summary>
        /// Returns null until CreateInstance has run, and again after ReleaseInstance.
        /// </summary>
        public static EffectManager Instance()
        {
            return m_tSingleton;
        }
        /// <summary>
        /// Clears the reference only and does not call Destroy.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (m_tSingleton != null)
            {
                m_tSingleton = null;
            }
        }
        public virtual bool Initialized()
        {
            return true;
        }
        public override void Destroy()
        {
            base.Destroy();
        }
        public virtual void Update(){}
        
        public virtual EffectPlayer ActiveEffect (string nEffectID ,LSEntity owner,ref sEffectInit effectInit)
        {
            return null;
        }
        public virtual EffectPlayer ActiveEffect (string nEffectID ,LSEntity owner,ref LVector3 vecPos ,bool bSelf = true , bool mfaceright = true)
        {
            return null;
        }
        public virtual void RemoveEffect(EffectPlayer effect)
        {}
        /// <summary>
        /// For callers that hold the effect as an LSEffect; anything but an EffectPlayer is passed on as null.
        /// </summary>
        public virtual void RemoveEffect(LSEffect effect)
        {
            RemoveEffect(effect as EffectPlayer);
        }
        /// <summary>
        /// The base version leaves data exactly as the caller passed it in.
        /// </summary>
        public virtual void GetEffectDataByID(string nEffectID ,ref sEffectBase data)
        {}
        public virtual  void AddEffectLoadAsset(string strAsset)
        {}
    }
}
