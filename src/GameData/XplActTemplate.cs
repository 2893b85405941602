/*
 * Describes acting templates as nested plain data with no methods. A StructActTemplate holds one
 * acting's length, loop, chaining and hit settings plus a list of FrameData. Each FrameData
 * gathers what happens on one frame, such as animation, offset, sounds, effects, slowdowns, camera
 * work and attack boxes, and its Event object holds the gameplay events of that frame. List fields
 * are created empty with their owner, while fields of the nested class types start null until
 * assigned. Several nested names repeat names found elsewhere, such as UniteSkillData,
 * ActingCameraControl and WarningEffect, and inside the enclosing class a bare name means the
 * nested type.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// 动作模板表：每条 StructActTemplate 是一个动作（acting），按帧列出该帧触发的数据与事件。
    /// </summary>
    public class XplActTemplate
    {
        /// <summary>
        /// 一个动作：帧长、循环、连段跳转与各帧数据。
        /// </summary>
        public class StructActTemplate
        {
            /// <summary>
            /// An int frame count for the whole acting. Nothing in these classes checks it against
            /// the m_nFrameIndex values in m_oFrameDatas or against MoveToFrame.m_nTargetFrame, so
            /// keeping those within range is left to whoever fills and reads the data.
            /// </summary>
            public int m_nActingFrameLength;
            public string m_strActState;
            /// <summary>
            /// Created empty with each template, so code can iterate it on a newly built instance
            /// without a null check.
            /// </summary>
            public List<FrameData> m_oFrameDatas = new List<FrameData>();
            public bool m_bLoop;
            public int m_nLoopTime;
            public string m_strActID;
            public int m_nActingClass;
            public string m_strActDesc;
            /// <summary>
            /// Typed by XplCommon.BeHitData rather than by a class nested here, like the sound,
            /// effect, twinkle and camera-shake types used by FrameData; it starts null.
            /// </summary>
            public XplCommon.BeHitData m_oHitData;
            public int m_nMaxActRangeFrameIndex;
            /// <summary>
            /// These four next-acting values are plain ints with no initializer, so an unset one
            /// reads 0 and cannot be told apart from a stored 0.
            /// </summary>
            public int m_nAutoNext;
            public int m_nHitNext;
            public int m_nHitNextCut;
            public int m_nPressNext;
            /// <summary>
            /// Held once per acting rather than per frame; its WaitMissileHit type is declared at
            /// the end of StructActTemplate, outside FrameData.
            /// </summary>
            public WaitMissileHit m_oWaitMissileHit;
            /// <summary>
            /// Same XplCommon.AttackPhysEffect type as MissileParamData.m_oPhysicalEffects in the
            /// missile launch table, so one handler can read physical effects from either table.
            /// </summary>
            public List<XplCommon.AttackPhysEffect> m_oAttackPhysEffects = new List<XplCommon.AttackPhysEffect>();

            /// <summary>
            /// 动作某一帧上的数据（帧数据按 m_nFrameIndex 升序、稀疏排列）。
            /// </summary>
            public class FrameData
            {
                public int m_nFrameIndex;
                public LSVector m_vecOffset;
                public AnimationData m_oAnimationData;
                public ActFrequency m_oActFrequency;
                /// <summary>
                /// This list and m_oActEffects let one frame start several sounds and several
                /// effects; both begin empty.
                /// </summary>
                public List<XplCommon.ActSound> m_oActSounds = new List<XplCommon.ActSound>();
                public CommonVoice m_oCommonVoice;
                public List<XplCommon.ActEffect> m_oActEffects = new List<XplCommon.ActEffect>();
                public XplCommon.ActingDarkScreen m_oActingDarkScreen;
                /// <summary>
                /// m_oTwinkleData and m_oTwinkleDataAlpha share the XplCommon.TwinkleData type, so
                /// only the field being read, not the object's type, tells the two settings apart.
                /// </summary>
                public XplCommon.TwinkleData m_oTwinkleData;
                public XplCommon.TwinkleData m_oTwinkleDataAlpha;
                public List<SplashScreenData> m_oSplashScreenDatas = new List<SplashScreenData>();
                public SteadyData m_oSteadyData;
                /// <summary>
                /// EndSteadyData declares no fields, so the only thing it records is whether this
                /// reference is non-null on the frame.
                /// </summary>
                public EndSteadyData m_oEndSteadyData;
                /// <summary>
                /// The frame's gameplay events live in this one object, so reading any event field
                /// requires checking m_oEvent for null first; otherwise the access throws
                /// NullReferenceException.
                /// </summary>
                public Event m_oEvent;
                public FlashParamData m_oFlashParamData;
                public FastMoveParamData m_oFastMoveParamData;
                public XplCommon.ScaleChange m_oActingScaleChange;
                public XplCommon.ActCameraShake m_oActCameraShake;
                public DischargeMissile m_oDischargeMissile;
                public ActingGhostingParam m_oActingGhostingParam;
                /// <summary>
                /// GhostImage holds only a show flag, while m_oActingGhostingParam adds life time,
                /// interval and types. They are separate fields, and a frame may set either or
                /// both.
                /// </summary>
                public GhostImage m_oGhostImage;
                public ColorShift m_oColorShift;
                public ScreenBlackWhiteFlash m_oScreenBlackWhiteFlash;
                public ActingSlowdown m_oActingSlowdown;
                public List<ChangeSkin> m_oChangeSkins = new List<ChangeSkin>();
                public ActSkillClass m_oActSkillClass;
                public ActingOutScreenEff m_oActingOutScreenEff;
                public WarningEffect m_oWarningEffect;
                public ActingKeepSlowdown m_oActingKeepSlowdown;
                /// <summary>
                /// Inside FrameData the bare name ActingCameraControl resolves to
                /// FrameData.ActingCameraControl, declared at the end of this class. That is a
                /// different type from PerfectDodgeBegin.ActingCameraControl.
                /// </summary>
                public List<ActingCameraControl> m_oActingCameraControls = new List<ActingCameraControl>();
                public CatchTargetTransform m_oCatchTargetTransform;
                /// <summary>
                /// Several attack boxes may be listed on one frame. The list starts empty, and
                /// nothing here requires m_strBoxName values to be unique.
                /// </summary>
                public List<ActingAttackBox> m_oActingAttackBoxs = new List<ActingAttackBox>();

                /// <summary>
                /// 该帧触发的事件；字段为 null 表示本帧没有该事件。
                /// </summary>
                public class Event
                {
                    public SkillWarningWords m_oSkillWarningWords;
                    public GodData m_oGodData;
                    public InvisibleData m_oInvisibleData;
                    public SkillWordsData m_oSkillWordsData;
                    public AddCopyTime m_oAddCopyTime;
                    public DirControlInput m_oDirControlInput;
                    public ActingSummon m_oActingSummon;
                    public AttackBeginData m_oAttackBeginData;
                    public AttackEnd m_oAttackEnd;
                    public ReviveSkill m_oReviveSkill;
                    public ActingShock m_oActingShock;
                    public WaitNextAct m_oWaitNextAct;
                    public WaitNextActEnd m_oWaitNextActEnd;
                    public WaitNextActCutActing m_oWaitNextActCutActing;
                    public CatchBegin m_oCatchBegin;
                    public CatchTargetTriggerActing m_oCatchTargetTriggerActing;
                    public CatchRelease m_oCatchRelease;
                    public CanCatchOver m_oCanCatchOver;
                    public ActingDamageTargetOnly m_oActingDamageTargetOnly;
                    public ActingBuff m_oActingBuff;
                    public ActingAura m_oActingAura;
                    public AckFree m_oAckFree;
                    public RunFree m_oRunFree;
                    public ChangeSkillBySortData m_oChangeSkillBySortData;
                    /// <summary>
                    /// Within Event this names the nested Event.UniteSkillData below, which holds
                    /// one catch flag. It hides GameData.UniteSkillData with its three skill ids;
                    /// reaching the namespace type from here needs the full name
                    /// GameData.UniteSkillData.
                    /// </summary>
                    public UniteSkillData m_oUniteSkillData;
                    public ActingKillSelf m_oActingKillSelf;
                    public UseCutGroundShader m_oUseCutGroundShader;
                    public ChangeFaceDir m_oChangeFaceDir;
                    public SprintToTarget m_oSprintToTarget;
                    public SendEventToMissile m_oSendEventToMissile;
                    public KeepSprintToTarget m_oKeepSprintToTarget;
                    public PerfectDodgeBegin m_oPerfectDodgeBegin;
                    public PerfectDodgeEnd m_oPerfectDodgeEnd;
                    public StartTimeLine m_oStartTimeLine;
                    public TimeLineShowMainCamera m_oTimeLineShowMainCamera;
                    public EndTimeLine m_oEndTimeLine;
                    public XplCommon.AdsorbForce m_oAdsorbForce;
                    public ForbidEscape m_oForbidEscape;
                    public MoveToFrame m_oMoveToFrame;

                    /// <summary>
                    /// One of four catch events in Event, together with CatchTargetTriggerActing,
                    /// CatchRelease and CanCatchOver. Of those four, only CatchBegin and
                    /// CatchTargetTriggerActing carry data.
                    /// </summary>
                    public class CatchBegin
                    {
                        public string m_strCatchTargetNode;
                        public int m_nMaxCatchCount;
                        public int m_nSwitchCatchIndex;
                    }

                    public class SendEventToMissile
                    {
                        public eSkillToMissileEvent m_emMissileEventEnum;
                    }

                    /// <summary>
                    /// Several skill changes may be listed for one frame. The list starts empty,
                    /// and each ChangeSkillInfo stands on its own, with no ordering or uniqueness
                    /// rule here.
                    /// </summary>
                    public class ChangeSkillBySortData
                    {
                        public List<ChangeSkillInfo> m_oChangeSkillInfos = new List<ChangeSkillInfo>();

                        public class ChangeSkillInfo
                        {
                            public int m_nTargetSkill;
                            public int m_nSkillSort;
                            public int m_nSkillCDType;
                            public int m_nChangeLastTime;
                        }
                    }

                    /// <summary>
                    /// SkillWordsData and SkillWarningWords declare no fields, so only whether the
                    /// matching Event field is set carries meaning.
                    /// </summary>
                    public class SkillWordsData
                    {
                    }

                    public class SkillWarningWords
                    {
                    }

                    public class InvisibleData
                    {
                        public int m_nInvisibleType;
                    }

                    /// <summary>
                    /// Carries type, outline, colour, twinkle id, delay and duration like
                    /// FrameData.SteadyData. Its colour is m_ccolor and its duration m_nDuration,
                    /// against m_cColor and m_nDurationTime there, so copying between them has to
                    /// map each field by hand.
                    /// </summary>
                    public class GodData
                    {
                        public bool m_bIsOnlyEndWithTime;
                        public bool m_bIsUseLocal;
                        public int m_nType;
                        public float m_fOutline;
                        public int m_nDelayTime;
                        public int m_nDuration;
                        public LColor m_ccolor;
                        public int m_nTwinkleID;
                    }

                    public class DirControlInput
                    {
                        public LSVector m_vecStartVel;
                        public int m_nDuration;
                        public bool m_bIsLockDir;
                        public List<DirControlInputAngle> m_oDirControlInputAngles = new List<DirControlInputAngle>();
                        public bool m_bIsChangeFace;
                        public LSVector m_vecChangeVel;
                        public bool m_bDirControlBreak;

                        /// <summary>
                        /// Each entry pairs one input value with one output value. Nothing here
                        /// sorts or deduplicates the list, so two entries with the same m_nInput
                        /// can coexist.
                        /// </summary>
                        public class DirControlInputAngle
                        {
                            public int m_nInput;
                            public int m_nOutPut;
                        }
                    }

                    /// <summary>
                    /// Its hurt-interval, auto-clear and ground-attack fields are spelt
                    /// m_nHurtInterVal, m_bAutoCleareHurt and m_bGroundAttack here, against
                    /// m_nHurtInterval, m_bAutoClearHurt and m_bGroundAttacking in
                    /// MissileParamData; m_nMultipleAttack is spelt the same in both.
                    /// </summary>
                    public class AttackBeginData
                    {
                        public List<int> m_arrPhysicalIndex = new List<int>();
                        public string m_strDamage;
                        public int m_nHurtInterVal;
                        public bool m_bAutoCleareHurt;
                        public int m_nHitDelayTime;
                        public bool m_bGroundAttack;
                        public int m_nMultipleAttack;
                    }

                    /// <summary>
                    /// Event holds a single ActingBuff and a single ActingAura, and each carries
                    /// one id, so one FrameData can name at most one buff and one aura.
                    /// </summary>
                    public class ActingBuff
                    {
                        public int m_nBuffID;
                    }

                    public class ActingAura
                    {
                        public int m_nAuraID;
                    }

                    public class WaitNextAct
                    {
                        public bool m_bWaitCurActionEnd;
                        public int m_nWaitNextPressKeyCD;
                        public int m_nWaitActingIndex;
                        public List<int> m_arrNextPressKeyID = new List<int>();
                    }

                    public class SprintToTarget
                    {
                        public int m_nFindTargetType;
                        public eLockType m_emLockType;
                        public int m_nSearchArea;
                        public LSVector m_vecOffset;
                        public int m_nDuration;
                        public bool m_bIsReachStop;
                        public int m_nVel;
                    }

                    /// <summary>
                    /// Unlike SprintToTarget it has no lock type, offset or stop flag, but it adds
                    /// a trigger area and success and failure acting indexes, so the two classes
                    /// are not interchangeable.
                    /// </summary>
                    public class KeepSprintToTarget
                    {
                        public int m_nDuration;
                        public int m_nFailActionIdex;
                        public int m_nTriggerArea;
                        public int m_nSuccessActionIdex;
                        public int m_nSearchArea;
                        public int m_nVel;
                    }

                    public class PerfectDodgeBegin
                    {
                        public bool m_bIsAutoSwitch;
                        public LColor m_ccolor;
                        public float m_fOutline;
                        public XplCommon.ActEffect m_oBeAttackEffect;
                        public int m_nAttackerSlowDownTime;
                        public int m_nAttackerSlowDownMut;
                        public int m_nDefenderSlowDownTime;
                        public int m_nDefenderSlowDownMut;
                        public int m_nSuccessReduceCd;
                        public XplCommon.ActingDarkScreen m_oActingDarkScreen;
                        public XplCommon.ActCameraShake m_oActCameraShake;
                        /// <summary>
                        /// Inside PerfectDodgeBegin the bare name resolves to
                        /// PerfectDodgeBegin.ActingCameraControl just below, not to
                        /// FrameData.ActingCameraControl. This list therefore cannot be assigned to
                        /// or from FrameData.m_oActingCameraControls.
                        /// </summary>
                        public List<ActingCameraControl> m_oActingCameraControls = new List<ActingCameraControl>();
                        public XplCommon.AttackBlurEffect m_oAttackBlurEffect;
                        public int m_nSuccessActIdex;

                        public class ActingCameraControl
                        {
                        }
                    }

                    public class AddCopyTime
                    {
                        public int m_nAddTime;
                    }

                    /// <summary>
                    /// ActingSummon, AttackEnd, ReviveSkill, ActingShock, WaitNextActEnd,
                    /// WaitNextActCutActing, CatchRelease, CanCatchOver, RunFree, ActingKillSelf,
                    /// ChangeFaceDir, PerfectDodgeEnd, TimeLineShowMainCamera and EndTimeLine
                    /// declare no fields. For these, whether the Event field is set is all they
                    /// record.
                    /// </summary>
                    public class ActingSummon
                    {
                    }

                    public class AttackEnd
                    {
                    }

                    public class ReviveSkill
                    {
                    }

                    public class ActingShock
                    {
                    }

                    public class WaitNextActEnd
                    {
                    }

                    public class WaitNextActCutActing
                    {
                    }

                    public class CatchTargetTriggerActing
                    {
                        public string m_strActingId;
                    }

                    public class CatchRelease
                    {
                    }

                    public class CanCatchOver
                    {
                    }

                    public class ActingDamageTargetOnly
                    {
                        public bool m_bIsStart;
                    }

                    public class AckFree
                    {
                        public LSAttackFreeType m_emAckFreeEnum;
                    }

                    public class RunFree
                    {
                    }

                    public class UniteSkillData
                    {
                        public bool m_bUniteSkillCatch;
                    }

                    public class ActingKillSelf
                    {
                    }

                    public class UseCutGroundShader
                    {
                        public bool m_bIsUse;
                    }

                    public class ChangeFaceDir
                    {
                    }

                    public class PerfectDodgeEnd
                    {
                    }

                    public class StartTimeLine
                    {
                        public string m_strTimeLineAssetId;
                    }

                    public class TimeLineShowMainCamera
                    {
                    }

                    public class EndTimeLine
                    {
                    }

                    public class ForbidEscape
                    {
                        public bool m_bIsStart;
                    }

                    public class MoveToFrame
                    {
                        public int m_nTargetFrame;
                    }
                }

                /// <summary>
                /// Stores a rotation and explicit X and Y axis vectors side by side; these classes
                /// do not derive one from the other.
                /// </summary>
                public class ActingAttackBox
                {
                    public LSVector m_vecRotation;
                    public LSVector m_vecCenter;
                    public LSVector m_vecRealScale;
                    public LSVector m_vecExtent;
                    public LSVector m_vecXAxis;
                    public LSVector m_vecYAxis;
                    public string m_strBoxName;
                }

                /// <summary>
                /// Its trace and lock fields parallel MissileParamData.OwnerFlash. Here, though,
                /// the trace type is the int m_nTraceType and the end face is m_ntraceEndFace,
                /// against the eTraceType m_emTraceType and m_tTraceEndFace there.
                /// </summary>
                public class FlashParamData
                {
                    public bool m_bBlink;
                    public bool m_bAuto;
                    public int m_nVanishTime;
                    public List<XplCommon.ActEffect> m_oStartEffects = new List<XplCommon.ActEffect>();
                    public StartSound m_oStartSound;
                    public int m_nTraceType;
                    public LSVector m_vecRelatPos;
                    public int m_nLockArea;
                    public int m_nLockAreaX;
                    public int m_nLockAreaZ;
                    public bool m_bChangFace;
                    public int m_ntraceEndFace;
                    public List<XplCommon.ActEffect> m_oEndEffects = new List<XplCommon.ActEffect>();
                    public EndSound m_oEndSound;
                    /// <summary>
                    /// The XZ and Y relations are separate fields of their own types, so each axis
                    /// group is set independently.
                    /// </summary>
                    public FlashRelatePosXZType m_emFlashRelatePosXZType;
                    public FlashRelatePosYType m_emFlashRelatePosYType;

                    /// <summary>
                    /// StartSound and EndSound have the same single field but are distinct types,
                    /// so one cannot be assigned to the other.
                    /// </summary>
                    public class StartSound
                    {
                        public string m_strSoundID;
                    }

                    public class EndSound
                    {
                        public string m_strSoundID;
                    }
                }

                public class CatchTargetTransform
                {
                    public LSVector m_vecRotation;
                    public LSVector m_vecOffset;
                }

                /// <summary>
                /// Holds its sound as the plain string m_strMoveSound, whereas FlashParamData wraps
                /// its sounds in StartSound and EndSound objects that may be null.
                /// </summary>
                public class FastMoveParamData
                {
                    public bool m_bAuto;
                    public int m_nMoveTime;
                    public List<XplCommon.ActEffect> m_oStartEffects = new List<XplCommon.ActEffect>();
                    public string m_strMoveSound;
                    public LSVector m_vecRelatPos;
                }

                public class CommonVoice
                {
                    public int m_nCommonVoiceID;
                }

                public class ActSkillClass
                {
                    public bool m_bBegin;
                }

                /// <summary>
                /// The show time is the float m_fShowTime, while MissileParamData.WarningEffect
                /// stores the int m_nShowTime and WarningEffectParam.time is an int frame count.
                /// The relative position is an LSVector here but an LVector3 in WarningEffectParam.
                /// </summary>
                public class WarningEffect
                {
                    public int m_nShape;
                    public float m_fRadius;
                    public float m_fWidth;
                    public float m_fLength;
                    public int m_nShowType;
                    public float m_fShowTime;
                    public LColor m_cColor;
                    public bool m_buseDefaultColor;
                    public LSVector m_vecRelatePos;
                    public bool m_bWarningHideEffect;
                }

                /// <summary>
                /// ChangeSkin and SplashScreenData declare no fields yet are kept in lists, so the
                /// only thing those lists record is how many entries a frame has.
                /// </summary>
                public class ChangeSkin
                {
                }

                public class GhostImage
                {
                    public bool m_bIsShow;
                }

                /// <summary>
                /// ColorShift and ScreenBlackWhiteFlash, like GhostImage above, hold only a show
                /// flag.
                /// </summary>
                public class ColorShift
                {
                    public bool m_bIsShow;
                }

                public class ScreenBlackWhiteFlash
                {
                    public bool m_bIsShow;
                }

                public class SplashScreenData
                {
                }

                /// <summary>
                /// Beyond the look fields it shares with GameData.SteadyConfig (type, colour,
                /// outline and twinkle id), it adds local use, delay, duration, a steady type and a
                /// level.
                /// </summary>
                public class SteadyData
                {
                    public bool m_bIsUseLocal;
                    public int m_nType;
                    public float m_fOutline;
                    public int m_nDelayTime;
                    public int m_nDurationTime;
                    public LColor m_cColor;
                    public lSSteadyType m_emSteadyType;
                    public lSSteadyLevel m_emlevel;
                    public int m_nTwinkleID;
                }

                public class EndSteadyData
                {
                }

                /// <summary>
                /// ActingSlowdown pairs a slowdown type with m_nSlowDownTime and m_nSlowDownMut,
                /// while ActingKeepSlowdown further down declares no fields.
                /// </summary>
                public class ActingSlowdown
                {
                    public SlowDownType m_emSlowDownType;
                    public int m_nSlowDownTime;
                    public int m_nSlowDownMut;
                }

                public class ActingGhostingParam
                {
                    public bool m_bIsShow;
                    /// <summary>每个残影存在的秒数</summary>
                    public float m_fLifeTime;
                    /// <summary>生成残影的间隔秒数</summary>
                    public float m_fInterTime;
                    /// <summary>GhostringType 的值</summary>
                    public int m_nGhostType;
                    /// <summary>GhostingEffectType 的值</summary>
                    public int m_nGhostingEffectType;
                }

                public class ActingOutScreenEff
                {
                    public bool m_bIsLocal;
                    public List<XplCommon.ActEffect> m_oActEffectLists = new List<XplCommon.ActEffect>();
                    public bool m_bStart;
                }

                /// <summary>
                /// m_bAutoNext here is a bool on the animation, separate from the int
                /// StructActTemplate.m_nAutoNext; neither field sets the other.
                /// </summary>
                public class AnimationData
                {
                    public string m_strAnimationId;
                    public bool m_bAutoNext;
                    public string m_strSymbolName;
                }

                public class ActFrequency
                {
                    public int m_nFrequency;
                }

                public class DischargeMissile
                {
                    public int m_nMissileIndex;
                }

                public class ActingKeepSlowdown
                {
                }

                /// <summary>
                /// Declares no fields. It is the type behind FrameData.m_oActingCameraControls, so
                /// that list records only a count of entries.
                /// </summary>
                public class ActingCameraControl
                {
                }
            }

            /// <summary>
            /// A one-field wrapper, so a null StructActTemplate.m_oWaitMissileHit and a
            /// WaitMissileHit holding 0 are different states.
            /// </summary>
            public class WaitMissileHit
            {
                public int m_nWaitMissileHitTime;
            }
        }
    }
}
