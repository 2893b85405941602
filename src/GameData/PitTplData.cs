/*
 * Describes a pit on top of the shared entity template: activation key and value, attack timing,
 * jump speeds, block size, camp, stats, HUD and state change names. PreLoad adds the HUD asset to
 * the preload after the base template's assets.
 */
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// The template of a pit (trap or mechanism): how it activates, its stats, HUD and state changes.
    /// </summary>
    public class PitTplData : EntityTplData
    {
        public bool bCanNotbeAttack;
        public double dAttackDelay;
        public double dJumpDownSpeed;
        public double dJumpStartingSpeed;
        public float fHudHigh;
        public int nActiveKey;
        public int nActiveValue;
        public int nAttackWarningSkillID;
        public int nAutoResetTime;
        public int nBeHitMaxCount;
        public int nBlockNumX;
        public int nBlockNumY;
        /// <summary>
        /// Each template gets its own FrameCast here, so the field starts non-null and no two
        /// templates share one.
        /// </summary>
        public FrameCast nBornIdleTime = new FrameCast();
        public int nCamp;
        public int nDeadForCommanderID;
        public int nExp;
        public int nFight;
        public int nHitResult;
        public int nQuality;
        public int nRuderHitAdd;
        public int nRuderNoHitRecover;
        public int nSight;
        public string strChangeStates;
        public string strHudAssetID;
        public string strPitActionKind;
        public LSVector2 vecActiveSize;

        public override void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            // The base call comes first, so the HUD asset is queued after the template's own
            // assets.
            base.PreLoad(preLoad, envir, matchType, isWatchEntity);
            // A null or empty id queues nothing, so a pit without a HUD adds no asset request.
            if (!string.IsNullOrEmpty(strHudAssetID))
                preLoad.AddPreLoadAsset(strHudAssetID);
        }
    }
}
