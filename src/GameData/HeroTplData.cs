/*
 * Extends the entity template with hero and monster data: fight stats, defence for each element,
 * protection flags, jump values, skills, AI names, and the berserk and hero-switch assets. Its
 * PreLoad first lets the base template register its assets, then adds the behavior tree, effects
 * and sounds named here, skipping any that are empty.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// The template of a hero or monster: fight stats, protections, jump values, skills, AI, and
    /// the effects and sounds of berserk and hero switch.
    /// </summary>
    public class HeroTplData : EntityTplData
    {
        public bool bGroundProtect;
        public bool bIsSteady;
        public bool bLayProtect;
        public bool bNotBeatOff;
        public bool bNotCatch;
        public bool bNotHitFly;
        public bool bStandUpProtect;
        /// <summary>
        /// Not initialized: this dictionary, listShockOrCounterID and stageActionDict stay null
        /// unless the loaded data sets them.
        /// </summary>
        public Dictionary<string, int> dictItemSkillHand;
        public float fBerserkEffScale;
        public float fBerserkHeight;
        public DividedValue fJumpDownSpeed;
        public DividedValue fJumpStartingSpeed;
        public DividedValue fJumpStayAirTime;
        public float fPreJumpRunSpeedValue;
        public float fPreJumpSpeedValue;
        public List<int> listShockOrCounterID;
        public int m_nModelScaleLevel;
        public string m_strCharactUniteSkillPic;
        /// <summary>
        /// Unlike the collections, this is created with the template, so nAddProtectTime and
        /// nLiedownTime are never null on a new instance.
        /// </summary>
        public FrameCast nAddProtectTime = new FrameCast();
        public int nBaoji;
        public int nBaojiHurt;
        public int nBaojiHurtIgnore;
        public int nbehaviorId;
        public int nBerserkSkillID;
        public int nBTParamId;
        public int nDefinitelyHurt;
        public int nDefinitelyHurtIgnore;
        public int nEarthDefense;
        public int nElementDamage;
        public int nFireDefense;
        public int nGravityScaleDown;
        public int nGravityScaleUp;
        public int nHPCount;
        public int nJob;
        public int nKilledScore;
        public int nKillScore;
        public FrameCast nLiedownTime = new FrameCast();
        public int nMaxHitCount;
        public int nMaxMana;
        public int nMetalDefense;
        public int nNPCtype;
        public int nReduceDamage;
        public int nReduceDamageIngore;
        public int nRenxing;
        public int nSwopSkillSort;
        public int nWaterDefense;
        public int nWoodDefense;
        public Dictionary<int, int> stageActionDict;
        public string strBerserkEffID;
        public string strBT;
        public string strCharactHead;
        public string strElementSupport;
        public string stricon;
        public string strIconAtlas;
        public string strPVEAI;
        public string strSight;
        public string strSwopAudioID;
        public string strSwopEffectID;
        public string strSwopSoundID;

        /// <summary>
        /// isWatchEntity defaults to false for callers that leave it out, and the same four
        /// arguments are passed on to the base.
        /// </summary>
        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            // The base call goes first, so whatever the base template registers is named before
            // the hero-specific ids below.
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            // Each id is optional: a null or empty string means the template has none, and nothing
            // is passed to the preload for it.
            if (!string.IsNullOrEmpty(strBT))
                preLoad.AddPreLoadBehaviorTree(strBT);
            if (!string.IsNullOrEmpty(strBerserkEffID))
                preLoad.AddPreLoadEffect(strBerserkEffID);
            if (!string.IsNullOrEmpty(strSwopEffectID))
                preLoad.AddPreLoadEffect(strSwopEffectID);
            // The switch audio id and the switch sound id both go through AddPreLoadAudio.
            if (!string.IsNullOrEmpty(strSwopAudioID))
                preLoad.AddPreLoadAudio(strSwopAudioID);
            if (!string.IsNullOrEmpty(strSwopSoundID))
                preLoad.AddPreLoadAudio(strSwopSoundID);
        }
    }
}
