/*
 * Stores the shake applied to an entity when it is hit: whether shaking is active, its length,
 * distance and frequency, plus a spare counter in ShakeTemp. DoShake loads the values from a
 * ShakeTar config entry and turns the flag on. Reset returns every field to its initializer, and
 * OverrideData and Overwrite copy all five fields from another instance.
 */
using GFramework;
using GameData;
using static GameData.XplCommon.AttackPhysEffect;

namespace BattleLogic
{
    /// <summary>
    /// 被击抖屏
    /// </summary>
    [DeepCopy.Snapshot]
    public class BehaviorData_BeAttackShake : BehaviorDataBase
    {
        private bool m_bShakeFrame = false;
        private int m_nShakeFrame = 0;
        private int m_nShakeDis = 0;
        private int m_nShakeFre = 1;
        private int m_nShakeTemp = 0;

        public bool IsShakeFrame
        {
            get { return m_bShakeFrame; }
            set { m_bShakeFrame = value; }
        }

        public int ShakeFrame
        {
            get { return m_nShakeFrame; }
            set { m_nShakeFrame = value; }
        }

        public int ShakeDis
        {
            get { return m_nShakeDis; }
            set { m_nShakeDis = value; }
        }
        
        public int ShakeFre
        {
            get { return m_nShakeFre; }
            set { m_nShakeFre = value; }
        }
        
        public int ShakeTemp
        {
            get { return m_nShakeTemp; }
            set { m_nShakeTemp = value; }
        }

        public void DoShake(GameData.XplCommon.AttackPhysEffect.ShakeTar shakeTar)
        {
            // A null target leaves all state unchanged, including IsShakeFrame, so any earlier
            // shake settings stay as they were.
            if (shakeTar == null)
            {
                return;
            }

            // Copies time, distance and frequency in that order and sets the flag last. ShakeTemp
            // is not touched here.
            ShakeFrame = shakeTar.m_nShakeTarTime;
            ShakeDis = shakeTar.m_nShakeTarDis;
            ShakeFre = shakeTar.m_nShakeTarFreq;
            IsShakeFrame = true;
        }

        public override void Reset()
        {
            base.Reset();
            m_bShakeFrame = false;
            m_nShakeFrame = 0;
            m_nShakeDis = 0;
            m_nShakeFre = 1;
            m_nShakeTemp = 0;
        }

        public override void OverrideData(EntityComponentData componentData)
        {
            var data = componentData as BehaviorData_BeAttackShake;
            m_bShakeFrame = data.m_bShakeFrame;
            m_nShakeFrame = data.m_nShakeFrame;
            m_nShakeDis = data.m_nShakeDis;
            m_nShakeFre = data.m_nShakeFre;
            m_nShakeTemp = data.m_nShakeTemp;
        }

        public override void Overwrite(EntityComponentData other)
        {
            // Returns at once when LSBase.HasOverwrite(this) is true. For a source of another
            // type, only the base and custom overwrite steps run.
            if (LSBase.HasOverwrite(this))return;

            if (other is BehaviorData_BeAttackShake)
            {
                var data = other as BehaviorData_BeAttackShake;
                m_bShakeFrame = data.m_bShakeFrame;
                m_nShakeFrame = data.m_nShakeFrame;
                m_nShakeDis = data.m_nShakeDis;
                m_nShakeFre = data.m_nShakeFre;
                m_nShakeTemp = data.m_nShakeTemp;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
