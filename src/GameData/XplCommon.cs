/*
 * Declares plain data holders with public fields and no methods, so nothing here runs or validates
 * values. AttackPhysEffect is the largest: it gathers nested per-hit types (shake, disappear,
 * scale change, steady break, back recover) and points to the shared BeHitData list,
 * ActCameraShake and AttackBlurEffect. MoveCurve keeps a list of keyframes with in and out
 * tangents. Fields start at their defaults (zero, false, null), except the two lists, which start
 * empty.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// 动作、技能、子弹模板共用的数据结构。
    /// </summary>
    public class XplCommon
    {
        /// <summary>
        /// 一次攻击的物理效果：受击动作、击退、顿帧、震屏等。
        /// </summary>
        public class AttackPhysEffect
        {
            /// <summary>
            /// The four hit act strings below match the four eBeHitType members by name (land, Air,
            /// Lay, Catch), one string each.
            /// </summary>
            public int m_nindex;
            public string m_strHitAct;
            public string m_strHitAirAct;
            public string m_strHitLayAct;
            public string m_strHitCatchAct;
            public bool m_bBrokenSkillClass;
            public bool m_bRadiateEffect;
            public bool m_bReverseDir;
            /// <summary>
            /// Starts as an empty list, so a new instance can be iterated without a null check; the
            /// other reference fields start null.
            /// </summary>
            public List<XplCommon.BeHitData> m_oBeHitActDatas = new List<XplCommon.BeHitData>();
            public BeHitEffect m_oBeHitEffect;
            public ShakeTar m_oShakeTar;
            public int m_nFloatMaxHeightLimit;
            public HurtDisappear m_oHurtDisappear;
            public HurtChangeScale m_oHurtChangeScale;
            public bool m_bBrokenSteady;
            public bool m_bBrokenGod;
            public bool m_bHitProtect;
            public BrokenSteadyData m_oBrokenSteadyData;
            public int m_nSlowDownTime_Target;
            public int m_nSlowDownMut_Target;
            public int m_nSlowDownTime;
            public int m_nSlowDownMut;
            public XplCommon.ActCameraShake m_oHitCameraShake;
            public int m_ndelayEffectTime;
            public XplCommon.AttackBlurEffect m_oAttackBlurEffect;
            /// <summary>
            /// BeHitData has its own field of the same name; the two are separate and nothing here
            /// links them.
            /// </summary>
            public int m_nPushPowerX_DecreaseRatio;
            public bool m_bKeepSlowDown;
            public BackRecover m_oBackRecover;
            public string m_strHitType;

            /// <summary>
            /// Has no members, so an instance holds no data; m_oBeHitEffect can only tell whether
            /// it is set or null.
            /// </summary>
            public class BeHitEffect
            {
            }

            public class ShakeTar
            {
                public int m_nShakeTarTime;
                public int m_nShakeTarDis;
                public int m_nShakeTarFreq;
            }

            public class HurtDisappear
            {
                public string m_strBeginSound;
                public string m_strEndSound;
                public LSVector m_vecHurtdisappearRelatPos;
                public int m_nHurtdisappearTime;
                public int m_nHurtdisappearDelayTime;
            }

            /// <summary>
            /// Has the same four int fields as the top-level ScaleChange, but it is a separate
            /// type, so one cannot be assigned to the other.
            /// </summary>
            public class HurtChangeScale
            {
                public int m_nKeepTime;
                public int m_nScaleTime;
                public int m_nChangeScale;
                public int m_nRestoreTime;
            }

            public class BrokenSteadyData
            {
                public lSSteadyType m_emBrokenSteadyType;
                public lSSteadyLevel m_emBrokenSteadylevel;
            }

            public class BackRecover
            {
                public int m_nBackRecover_SlowDownTime;
                public int m_nBackRecover_SlowDownMut;
                public int m_nBackRecover_Frequency;
            }
        }

        public class ActingDarkScreen
        {
            public bool m_bDark;
            /// <summary>
            /// A float, unlike the int times in the other types here, so values copied between them
            /// need a conversion.
            /// </summary>
            public float m_fWaitDuration;
            public LColor m_cUseColor;
        }

        public class TwinkleData
        {
            public bool m_bStopOnStateEnd;
            public int m_nID;
            public int m_nDelayTime;
            public int m_nDurationTime;
        }

        /// <summary>
        /// Matches AttackPhysEffect.HurtChangeScale field for field; a change to one is not carried
        /// to the other.
        /// </summary>
        public class ScaleChange
        {
            public int m_nKeepTime;
            public int m_nScaleTime;
            public int m_nChangeScale;
            public int m_nRestoreTime;
        }

        /// <summary>
        /// 受击动作的位移参数（速度、阻力、弹跳等）。
        /// </summary>
        public class BeHitData
        {
            /// <summary>
            /// Null until assigned, like m_oBeHitThrowSlow below, so code reading its fields must
            /// handle a missing value.
            /// </summary>
            public BeHitMaxRangeSlow m_oBeHitMaxRangeSlow;
            public int m_nSpeedY;
            public int m_nInAirDrag;
            public bool m_bnotSlide;
            public int m_nGroundDrag;
            public int m_nGravityScaleDown;
            public int m_nSlowFrame;
            public int m_nAnimScale;
            public int m_nBounceSlowDownRatio;
            public int m_nBounceProtectTime;
            public int m_nGravityScaleUp;
            public int m_nBounce;
            public string m_strBounceName;
            public string m_strHitBackBounceName;
            public int m_nFirstHigh;
            public BeHitThrowSlow m_oBeHitThrowSlow;
            public string m_strActingName;
            public int m_nSpeedX;
            public string m_strBeHitType;
            public int m_nAirStayTime;
            public int m_nPushPowerX_DecreaseRatio;

            public class BeHitMaxRangeSlow
            {
                public bool m_bIsMaxActingRangeSlowDownCanMove;
                public int m_nMaxActingRangeSlowDownTime;
                public int m_nMaxActingRangeSlowDownRatio;
                public int m_nBeginActingAccAnimTime;
                public int m_nBeginActingAccAnimRatio;
            }

            public class BeHitThrowSlow
            {
                public int m_nframeTrigger;
                public LSVector m_vecinitialSpeed;
                public int m_ngravityScale;
            }
        }

        public class AdsorbForce
        {
            public int m_nPeriod;
            public int m_tAdsorbShape;
            public int m_nForceField;
            public LSVector m_vecOffset;
            public LSVector m_vecShape1Param3;
            public int m_nShape1Param1;
            public int m_nShape1Param2;
            public LSVector m_vecShape0Param;
            public int m_nDelayTimeActive;
            public int m_nDurationTime;
            public int m_tTargetType;
        }

        public class ActSound
        {
            public int m_nSoundType;
            public string m_strSoundID;
        }

        public class ActEffect
        {
            public string m_strEffectID;
            public bool m_bAutoActive;
            /// <summary>
            /// A float, while AttackPhysEffect.m_ndelayEffectTime is an int; the two delay fields
            /// do not share a type.
            /// </summary>
            public float m_fDelayEffectTime;
            public int m_nFlowType;
            public string m_strFollowObj;
            public LSVector m_vecRelatePos;
            public bool m_bAutoSwap;
            public bool m_bFollow;
            public bool m_bSlowByAni;
            public string m_strAniName;
            public string m_strActingName;
            public bool m_bNeedClearWhileAniEnd;
            public bool m_bNeedClearWhileStateEnd;
            public bool m_bNeedClearWhileActingEnd;
            public bool m_bNeedFaceRight;
            public int m_nCameraSwirlType;
            public float m_fCameraSwirlRadius;
            public float m_fCameraSwirlTime;
            public LSVector m_vecCameraSwirlPos;
        }

        public class ActCameraShake
        {
            /// <summary>
            /// Holds only this flag; no shake strength or length is kept in this type.
            /// </summary>
            public bool m_bIsLocal;
        }

        /// <summary>
        /// Has no members, so, as with BeHitEffect, m_oAttackBlurEffect can only tell whether it is
        /// set or null.
        /// </summary>
        public class AttackBlurEffect
        {
        }

        /// <summary>
        /// 按关键帧描述的移动曲线。
        /// </summary>
        public class MoveCurve
        {
            /// <summary>
            /// Starts empty; the order of keyframes in the list is whatever the filler adds, as
            /// nothing here sorts them by m_nTime.
            /// </summary>
            public List<CurveKeyFrame> m_oCurveKeyFrames = new List<CurveKeyFrame>();
            public eTraceType m_emTraceType;

            public class CurveKeyFrame
            {
                public int m_nTime;
                public LSVector m_vecPos;
                public LSVector m_vecOutTangent;
                public LSVector m_vecInTangent;
            }
        }

        /// <summary>
        /// 受击时所处的状态，决定选用哪个受击动作。
        /// </summary>
        public enum eBeHitType
        {
            /// <summary>
            /// The numbers are given explicitly, so reordering the members keeps each one's stored
            /// value; note that land is lowercase while the others are capitalised.
            /// </summary>
            land = 0, // 站立受击
            Air = 1, // 浮空受击
            Lay = 2, // 倒地受击
            Catch = 3, // 被抓取时受击
        }
    }
}
