/*
 * Holds one row of the CopyLevelReplace table as plain public fields with no logic: attack,
 * defence and max life, then a run of level and value fields that the row's readers use.
 */
namespace Tableload
{
    /// <summary>
    /// One row of the CopyLevelReplace table.
    /// </summary>
    public class StrucCTblCopyLevelReplace
    {
        public int m_nNormalAttack;
        public int m_nNormalDefence;
        /// <summary>
        /// The only long field, so a max life can go beyond the int range.
        /// </summary>
        public long m_lMaxLife;
        public int m_nRenxinglv;
        public int m_nBaojiLv;
        public int m_nReduceDamageLv;
        public int m_nReduceDamageInt;
        public int m_nBaojiHurtIgnoreLV;
        public int m_nBaojiHurtLV;
        public int m_nBaseSkillDamageLV;
        public int m_nBaseSkillIgnoreLV;
        public int m_nNormalSkillDamageLV;
        public int m_nNormalSkillIgnoreLV;
        public int m_nBigSkillDamageLV;
        public int m_nBigSkillIgnoreLV;
        public int m_nMagicIgnoreLV;
        public int m_nDamageAddLV;
        public int m_nDamageIgnoreLV;
        public int m_nNullDamageLV;
        /// <summary>
        /// One damage level per element, in the same order (Null, Metal, Wood, Water, Fire, Earth)
        /// as the defend levels that follow.
        /// </summary>
        public int m_nMetalDamageLV;
        public int m_nWoodDamageLV;
        public int m_nWaterDamageLV;
        public int m_nFireDamageLV;
        public int m_nEarthDamageLV;
        public int m_nNullDefendLV;
        public int m_nMetalDefendLV;
        public int m_nWoodDefendLV;
        public int m_nWaterDefendLV;
        public int m_nFireDefendLV;
        public int m_nEarthDefendLV;
    }
}
