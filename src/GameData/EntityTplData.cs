using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// An entity template from the entity table, the base of the hero, pit, drop, broken, vehicle
    /// and jump point templates: names, model and actings, hit maps, fight stats and speeds.
    /// Shared by every entity of the template; read only.
    /// </summary>
    public class EntityTplData
    {
        /// <summary>A config value with its divisor; Divided is the value the logic uses.</summary>
        public struct DividedValue
        {
            public long Value;
            public long Divisor;

            public long Divided
            {
                get { return Divisor == 0 ? Value : Value / Divisor; }
            }
        }

        /// <summary>Steady (霸体) shield: its value, the damage it takes off, and the weak time after it breaks.</summary>
        public class SteadyShieldData
        {
            public int nSteadyShieldValue;
            public int nDamageDecreaseValue;
            public int nWeakTime;
        }

        /// <summary>Energy collection: stages, gain and loss per second, and extra stages kept.</summary>
        public class CollectEnergyData
        {
            public int nEnergyStageMax;
            public int nCollectEnergyPerSecond;
            public int nNotFullEnergyDropPerSecond;
            public int UpEnergyRemainNum;
        }

        /// <summary>Five-element shield: the shield value and its element.</summary>
        public class FiveEleShieldData
        {
            public int nFiveEleShieldValue;
            public int nFiveElements;
        }

        public bool bBeHitNeedChangeFace;
        public bool bReverseBone;
        public SteadyShieldData cSteadyShieldData;
        public Dictionary<int, List<int>> dicListSkill;
        public Dictionary<string, XplActTemplate.StructActTemplate> dictActing;
        public Dictionary<string, string> dictAirHitMap;
        public Dictionary<string, XplActTemplate.StructActTemplate> dictBeHitActing;
        public Dictionary<string, XplActTemplate.StructActTemplate> dictBeHitSkillActing;
        public Dictionary<string, string> dictBounceHitMap;
        public Dictionary<string, string> dictElementHitMap;
        public Dictionary<string, string> dictGroundHitMap;
        public Dictionary<string, string> dictLayHitMap;
        public bool IgnoreEntranceGroundBlock;
        public List<XplCommon.ActCameraShake> listFallShakeCamera;
        public long lMaxLife;
        public CollectEnergyData m_CollectEnergyData;
        public FiveEleShieldData m_FiveEleShieldData;
        public int nBaojiHurtIgnoreLV;
        public int nBaojiHurtLV;
        public int nBaojiLv;
        public int nBaseSkillDamageLV;
        public int nBaseSkillIgnoreLV;
        public DividedValue nBaseWalkSpeedX;
        public DividedValue nBaseWalkSpeedZ;
        public int nBigSkillDamageLV;
        public int nBigSkillIgnoreLV;
        public int nBrokenAdsorb;
        public int nChestHeight;
        public int nComboAimId;
        public int nDamageAddLV;
        public int nDamageIgnoreLV;
        public int nDeathEffectType;
        public int nEarthDamageLV;
        public int nEarthDefendLV;
        public int nFireDamageLV;
        public int nFireDefendLV;
        public int nFiveElements;
        public int nLevel;
        public int nMagicIgnoreLV;
        public int nMaxProtectPoint;
        public int nMetalDamageLV;
        public int nMetalDefendLV;
        public int nNormalAttack;
        public int nNormalDefence;
        public int nNormalSkillDamageLV;
        public int nNormalSkillIgnoreLV;
        public int nNullDamageLV;
        public int nNullDefendLV;
        public int nReduceDamageInt;
        public int nReduceDamageLv;
        public int nRenxingLv;
        public int nRoleMat;
        public int nScale;
        public int nSteadyShieldEndSkill;
        public int nSteadyShieldStartSkill;
        public int nTemplateID;
        public DividedValue nWalkSpeedX;
        public DividedValue nWalkSpeedZ;
        public int nWaterDamageLV;
        public int nWaterDefendLV;
        public int nWoodDamageLV;
        public int nWoodDefendLV;
        public string strDescription;
        public string strDropOnGroundSoundID;
        public string strKind;
        public string strMainAssetID;
        public string strName;
        public LSVector vecRotat;

        /// <summary>Size of the body box.</summary>
        public LSVector vecBoxSize;
        /// <summary>Offset of the body box from the entity position.</summary>
        public LSVector vecBoxOffset;
        /// <summary>Model of the template; heroes, pits and vehicles use it to build their model.</summary>
        public string strModelName;

        public LSVector GetBoxSize()
        {
            return vecBoxSize;
        }

        public LSVector GetBoxOffSet()
        {
            return vecBoxOffset;
        }

        public virtual string GetModelName()
        {
            return strModelName;
        }

        /// <summary>The animation asset of the template, its model's; kept for the preload message.</summary>
        [System.Obsolete]
        public string GetAniName(bool isChanging)
        {
            return GetModelName();
        }

        /// <summary>
        /// Names the assets an entity of this template needs: its model and sounds; subclasses
        /// add their own. Also records the template for the environment and match type.
        /// </summary>
        public virtual void PreLoad(IPreLoad preLoad, eUseEnvir envir, MatchType matchType, bool isWatchEntity = false)
        {
            preLoad.AddToGlobalTplAssetId(nTemplateID, (int)envir, (int)matchType, isWatchEntity);
            if (!string.IsNullOrEmpty(GetModelName()))
                preLoad.AddProLoadLSModel(GetModelName());
            if (!string.IsNullOrEmpty(strMainAssetID))
                preLoad.AddPreLoadAsset(strMainAssetID);
            if (!string.IsNullOrEmpty(strDropOnGroundSoundID))
                preLoad.AddPreLoadAudio(strDropOnGroundSoundID);
        }

        /// <summary>Preloads the commander that a skill calls, if it has one.</summary>
        public void PreLoadCommanderBySkillID(IPreLoad preLoad, int skillID, MatchType matchType)
        {
            SkillLevelBaseData levelData = DataLayer.Instance.skillLevelTplata.GetSkillLevelBaseData(skillID, matchType);
            if (levelData != null && levelData.configData != null && levelData.configData.m_nCommanderId > 0)
                preLoad.AddPreLoadCommander(levelData.configData.m_nCommanderId);
        }
    }
}
