/*
 * Stores one int percentage for each monster stat that a copy's difficulty scales; the class only
 * holds the values and applies nothing itself. Every field defaults to 0, so a fresh instance
 * leaves all stats unchanged.
 */
namespace GameData
{
    /// <summary>
    /// Difficulty parameters of a copy: percents that scale the monsters' stats (0 or less keeps
    /// the stat).
    /// </summary>
    public class sCopyDiffParamTbl
    {
        public int normalAttackParam;
        public int normalDefenseParam;
        public int HPParam;
        public int baojiLevelParam;
        public int renxingLevelParam;
        public int mingzhongLevelParam;
        public int shanbiLevelParam;
        /// <summary>
        /// Crit hurt and definite hurt each have a plain field and an ignore field.
        /// </summary>
        public int baojihurtParam;
        public int baojihurtignoreParam;
        public int definitelyhurtParam;
        public int definitelyhurtignoreParam;
        public int twoLevelParam;
        /// <summary>
        /// Three blocks of four follow, for advantage, weak and other attributes, each with hurt,
        /// defence, hurt rate and ignore rate.
        /// </summary>
        public int advantageAttrHurtParam;
        public int advantageAttrDefenceParam;
        public int advantageAttrHurtRateParam;
        public int advantageAttrIgnoreRateParam;
        public int weakAttrHurtParam;
        public int weakAttrDefenceParam;
        public int weakAttrHurtRateParam;
        public int weakAttrIgnoreRateParam;
        public int otherAttrHurtParam;
        public int otherAttrDefenceParam;
        public int otherAttrHurtRateParam;
        public int otherAttrIgnoreRateParam;
    }
}
