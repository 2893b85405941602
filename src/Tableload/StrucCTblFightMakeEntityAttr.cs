/*
 * Holds one row of the FightMakeEntityAttr table as public int fields, one per column, with no
 * logic of its own. tablemgr reads the table from Tableload/FightMakeEntityAttr.xml through its
 * CTblFightMakeEntityAttr type, so every value here is read straight from these fields.
 */
namespace Tableload
{
    /// <summary>
    /// One row of the FightMakeEntityAttr table.
    /// </summary>
    public class StrucCTblFightMakeEntityAttr
    {
        /// <summary>
        /// All values are int, so a column holding a fraction cannot be kept here, and a field the
        /// loader never sets keeps the int default of 0.
        /// </summary>
        public int m_nLevel;
        public int m_nNormalAttack;
        public int m_nNormalDefence;
        public int m_nLife;
        public int m_nBaojiLevel;
        public int m_nRenxingLevel;
        public int m_nMingzhongLevel;
        public int m_nShanbiLevel;
        public int m_nBaojiHurt;
        public int m_nBaojiHurtIgnore;
        public int m_nDefinitelyHurt;
        public int m_nDefinitelyHurtIgnore;
        public int m_nBaojiRate;
        public int m_nRenxingRate;
        public int m_nMingzhongRate;
        public int m_nShanbiRate;
        public int m_nBaojiHurtRate;
        public int m_nBaojiIgnoreRate;
        /// <summary>
        /// Advantage, Other and Weak come in parallel sets of hurt, defence, hurt rate and ignore
        /// rate.
        /// </summary>
        public int m_nAdvantageAttrHurt;
        public int m_nOtherAttrHurt;
        public int m_nWeakAttrHurt;
        public int m_nAdvantageAttrDefence;
        public int m_nOtherAttrDefence;
        public int m_nWeakAttrDefence;
        public int m_nAdvantageAttrHurtRate;
        public int m_nOtherAttrHurtRate;
        public int m_nWeakAttrHurtRate;
        public int m_nAdvantageAttrIgnoreRate;
        public int m_nOtherAttrIgnoreRate;
        public int m_nWeakAttrIgnoreRate;
    }
}
