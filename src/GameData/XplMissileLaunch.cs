/*
 * Describes missile launch templates as nested plain data with no methods. A StructMissileLaunch
 * holds one template's asset, effect and sound ids plus a list of MissileParamData. Each
 * MissileParamData gathers the motion, aiming, damage, lifetime and hit or drop outcome settings
 * of one entry, in its own fields and in small nested classes. Lists are created empty with their
 * owner, fields of the nested class types start null, and nothing here links or validates the
 * values. Some nested names, such as Vel and WarningEffect, recur at different depths with
 * different shapes, and a bare name means the innermost one in scope.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// 子弹发射模板表。
    /// </summary>
    public class XplMissileLaunch
    {
        /// <summary>
        /// 一个飞行道具模板：资源、音效与各发子弹的参数。
        /// </summary>
        public class StructMissileLaunch
        {
            public bool m_bAutoLaunche;
            /// <summary>
            /// One template can list several entries; the list starts empty.
            /// </summary>
            public List<MissileParamData> m_oMissileParamDatas = new List<MissileParamData>();
            public string m_strAnimationID;
            public string m_strExplodingEffectID;
            public string m_strExplodingSoundID;
            public string m_strFlyingEffectID;
            public string m_strFlyingSoundID;
            public string m_strHitGroundEffectID;
            public string m_strHitGroundSoundID;
            public string m_strHitType;
            public string m_strKind;
            public string m_strMainAssetID;
            public string m_strStartEffectID;
            public string m_strStartSoundID;

            /// <summary>
            /// 一发子弹（或发射器）的参数：速度、追踪、命中与落地结果等。
            /// </summary>
            public class MissileParamData
            {
                /// <summary>
                /// CatchParam names its cap m_nCatchMaxCount, while the acting table's CatchBegin
                /// uses m_nMaxCatchCount.
                /// </summary>
                public CatchParam m_oCatchParam;
                public Secondary m_oSecondary;
                public bool m_bAttackSelf;
                public eAutoAimAttackType m_emAutoAimAttackType;
                public int m_nMissileTplID;
                public int m_tMaxHurt;
                public string m_strMissileParamType;
                public bool m_bAutoClearHurt;
                public int m_nAttackFallOffRate;
                public bool m_bIsMirror;
                public bool m_bMatchFace;
                public bool m_bMoveToStayBoundary;
                public Rotation m_oRotation;
                /// <summary>
                /// Same XplCommon.AdsorbForce type as Event.m_oAdsorbForce in the acting table.
                /// </summary>
                public XplCommon.AdsorbForce m_oAdsorbForce;
                /// <summary>
                /// Several hit-launch entries may be listed. Each holds a template id, a parameter
                /// and an id, with no uniqueness rule here.
                /// </summary>
                public List<EventMissileHitLaunch> m_oEventMissileHitLaunchs = new List<EventMissileHitLaunch>();
                public bool m_bLockTarg;
                public eLockType m_emLockType;
                public int m_nLockArea;
                public int m_nLockMaxY;
                public int m_nAutoAim;
                /// <summary>
                /// Tracing is split across eTraceType and eTraceLockType, besides the separate
                /// m_bLockTarg, m_emLockType and lock area values above.
                /// </summary>
                public eTraceType m_emTraceType;
                public eTraceLockType m_emTraceLockType;
                public int m_nAutoAimLauncherNum;
                public string m_strLaunchSound;
                public string m_strLaunchEffect;
                public Scale m_oScale;
                public bool m_bChangeScaleByOwner;
                /// <summary>
                /// Each RandomMissile pairs a weight with an id. Nothing here requires the weights
                /// to be positive or to reach any total.
                /// </summary>
                public List<RandomMissile> m_oRandomMissiles = new List<RandomMissile>();
                public List<XplCommon.AttackPhysEffect> m_oPhysicalEffects = new List<XplCommon.AttackPhysEffect>();
                /// <summary>
                /// The damage reference is a string here and also in DamageParam.m_strDamage, so
                /// one entry can carry two separate damage strings.
                /// </summary>
                public string m_strDamageIndex;
                public DamageParam m_oDamageParam;
                public int m_nHurtInterval;
                public bool m_bGroundAttacking;
                public int m_nMultipleAttack;
                public int m_nForbidEscapeTime;
                public bool m_bKeyDownControl;
                /// <summary>
                /// Declared int even though its em prefix matches the enum-typed fields, so an enum
                /// value stored here needs an explicit cast.
                /// </summary>
                public int m_emFlashToSelfType;
                public bool m_bFaceReverse;
                public string m_strHeroUseType;
                public string m_strLaunchNode_1;
                public string m_strLaunchNode_2;
                public string m_strLaunchNode;
                /// <summary>
                /// PosPitch and Vel keep one list of ints per axis, while Acc, AutoAimVel and
                /// Rotation hold a single int per axis. Nothing here requires the three lists to be
                /// of equal length.
                /// </summary>
                public PosPitch m_oPosPitch;
                public bool m_bSearchMarkTarget;
                public bool m_bLaunchStayBoundary;
                public Vel m_oVel;
                public Acc m_oAcc;
                public XplCommon.MoveCurve m_oMissileCurve;
                public int m_nLauncherTotalDamageLimitRate;
                public int m_tMaxKeyDownTimes;
                public DurParam m_oDurParam;
                public int m_nFlyTime;
                public AutoAimVel m_oAutoAimVel;
                public eNoTargetHandleType m_emNoTargetHandleType;
                /// <summary>
                /// m_oBoundingData and the m_bBounding flag at the end are separate fields; setting
                /// one does not set the other.
                /// </summary>
                public BoundingData m_oBoundingData;
                public eHitResult m_emHitRes;
                public bool m_bIsInTheAir;
                public eDropResult m_emDropRes;
                public Bounce m_oBounce;
                public int m_nLaunchWaitTime;
                public bool m_bActive;
                /// <summary>
                /// Resolves to MissileParamData.WarningEffect, whose show time is the int
                /// m_nShowTime, not to the acting table's FrameData.WarningEffect with its float
                /// m_fShowTime.
                /// </summary>
                public WarningEffect m_oWarningEffect;
                public int m_nAuraID;
                public eLauncherType m_emLaunchType;
                public int m_nLayTime;
                public int m_nLayWaitLaunchTime;
                /// <summary>
                /// Parasitic and Stretch stay null unless assigned, and each bundles its own nested
                /// settings.
                /// </summary>
                public Parasitic m_oParasitic;
                public Stretch m_oStretch;
                public string m_strLaunchActiveAllyNodePath;
                public string m_strLaunchActiveEnemyNodePath;
                /// <summary>
                /// The field is named for destruction but typed eTimeOverResult, so its values come
                /// from that type.
                /// </summary>
                public eTimeOverResult m_emDestroyRes;
                public string m_strBackNode;
                public BackDeviationPos m_oBackDeviationPos;
                public bool m_bRotateToVel;
                public OwnerFlash m_oOwnerFlash;
                public bool m_bLoopAutoAim;
                public bool m_bBounding;

                public class EventMissileHitLaunch
                {
                    public int m_nmissileTplId;
                    public int m_nParam;
                    public int m_nID;
                }

                public class WarningEffect
                {
                    public bool m_bWarningHideEffect;
                    public int m_nShape;
                    public float m_fRadius;
                    public float m_fWidth;
                    public float m_fLength;
                    public int m_nShowType;
                    public int m_nShowTime;
                    public LColor m_cColor;
                    public bool m_buseDefaultColor;
                    public LSVector m_vecRelatePos;
                }

                public class BoundingData
                {
                    public string m_strBoundingNode;
                    public PosOffset m_oPosOffset;
                    public RotationOffset m_oRotationOffset;

                    public class PosOffset
                    {
                        public int m_nX;
                        public int m_nY;
                        public int m_nZ;
                    }

                    public class RotationOffset
                    {
                        public int m_nX;
                        public int m_nY;
                        public int m_nZ;
                    }
                }

                public class Bounce
                {
                    /// <summary>
                    /// Each bounce is one ele entry; the list starts empty.
                    /// </summary>
                    public List<ele> m_oeles = new List<ele>();

                    public class ele
                    {
                        public int m_nLayTime;
                        public bool m_bLaunchMissile;
                        /// <summary>
                        /// Within ele the bare name Vel resolves to ele.Vel just below, with one
                        /// int per axis, not to MissileParamData.Vel with its per-axis lists.
                        /// </summary>
                        public Vel m_oVel;

                        public class Vel
                        {
                            public int m_nX;
                            public int m_nY;
                            public int m_nZ;
                        }
                    }
                }

                /// <summary>
                /// Stage1 and Stage3 share the same fields, a velocity and a fly time, yet are
                /// distinct types; Stage2 holds only a fly time.
                /// </summary>
                public class Stretch
                {
                    public string m_strparticlePath;
                    public Stage1 m_oStage1;
                    public string m_strBundingEffectID;
                    public Stage2 m_oStage2;
                    public Stage3 m_oStage3;

                    public class Stage1
                    {
                        public LSVector m_vecVel;
                        public int m_nflyTime;
                    }

                    public class Stage3
                    {
                        public LSVector m_vecVel;
                        public int m_nflyTime;
                    }

                    public class Stage2
                    {
                        public int m_nflyTime;
                    }
                }

                public class RandomMissile
                {
                    public int m_nweight;
                    public int m_nid;
                }

                public class Parasitic
                {
                    public int m_nParasiticDuring;
                    public List<ParasiticEffect> m_oParasiticEffects = new List<ParasiticEffect>();
                    public string m_strParasiticSound;

                    /// <summary>
                    /// Its delay is the float m_fdelayTime, unlike the int time fields elsewhere in
                    /// MissileParamData, and its relative position is an int list with no fixed
                    /// length here.
                    /// </summary>
                    public class ParasiticEffect
                    {
                        public FlowType m_emfollowType;
                        public string m_streffectID;
                        public float m_fdelayTime;
                        public bool m_bautoActive;
                        public List<int> m_arrrelatePos = new List<int>();
                        public bool m_bisFollow;
                        public string m_strFollowObjName;
                        public bool m_bAutoSwap;
                        public bool m_bCanBeSlowByAni;
                        public bool m_bNeedClearWhileAniEnd;
                        public bool m_bNeedFaceRight;
                        public bool m_bNeedClearWhileStateEnd;
                    }
                }

                public class OwnerFlash
                {
                    public eTraceType m_emTraceType;
                    public LSVector m_vecRelatPos;
                    public int m_nLockArea;
                    public int m_nLockAreaX;
                    public int m_nLockAreaZ;
                    public bool m_bChangFace;
                    public int m_tTraceEndFace;
                }

                public class DurParam
                {
                    public int m_nNextNeedNum;
                }

                public class AutoAimVel
                {
                    public int m_nX;
                    public int m_nY;
                    public int m_nZ;
                }

                public class CatchParam
                {
                    public LSVector m_vecPosOffset;
                    public int m_nCatchMaxCount;
                }

                public class Secondary
                {
                    public bool m_bMissileCanPower;
                    public int m_nTriggerMissileID;
                    public int m_nBeHitTimes;
                    public string m_strDeadEffect;
                }

                /// <summary>
                /// Rotation, Scale, Acc, BackDeviationPos, AutoAimVel, ele.Vel and BoundingData's
                /// two offsets all hold three int axes yet are distinct types, so a value moves
                /// between them only by copying each axis.
                /// </summary>
                public class Rotation
                {
                    public int m_nX;
                    public int m_nY;
                    public int m_nZ;
                }

                public class Scale
                {
                    public int m_nX;
                    public int m_nY;
                    public int m_nZ;
                }

                /// <summary>
                /// Wraps one damage string, so a null m_oDamageParam and one whose string is null
                /// are different states for whoever reads it.
                /// </summary>
                public class DamageParam
                {
                    public string m_strDamage;
                }

                public class PosPitch
                {
                    public List<int> m_arrX = new List<int>();
                    public List<int> m_arrY = new List<int>();
                    public List<int> m_arrZ = new List<int>();
                }

                /// <summary>
                /// The per-axis lists start empty, so a Vel that was never filled has no components
                /// rather than zeros.
                /// </summary>
                public class Vel
                {
                    public List<int> m_arrX = new List<int>();
                    public List<int> m_arrY = new List<int>();
                    public List<int> m_arrZ = new List<int>();
                }

                public class Acc
                {
                    public int m_nX;
                    public int m_nY;
                    public int m_nZ;
                }

                public class BackDeviationPos
                {
                    public int m_nX;
                    public int m_nY;
                    public int m_nZ;
                }
            }
        }
    }
}
