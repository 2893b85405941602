namespace GameData
{
    /// <summary>
    /// The five-element rules. 相克: 金克木, 木克土, 土克水, 水克火, 火克金.
    /// 相生: 金生水, 水生木, 木生火, 火生土, 土生金.
    /// </summary>
    public static class FiveEleData
    {
        private static bool IsElement(FiveElements e)
        {
            return e >= FiveElements.FIVE_ELEMENTS_JIN && e <= FiveElements.FIVE_ELEMENTS_TU;
        }

        /// <summary>The element that e restrains.</summary>
        private static FiveElements Restrains(FiveElements e)
        {
            switch (e)
            {
                case FiveElements.FIVE_ELEMENTS_JIN: return FiveElements.FIVE_ELEMENTS_MU;
                case FiveElements.FIVE_ELEMENTS_MU: return FiveElements.FIVE_ELEMENTS_TU;
                case FiveElements.FIVE_ELEMENTS_TU: return FiveElements.FIVE_ELEMENTS_SHUI;
                case FiveElements.FIVE_ELEMENTS_SHUI: return FiveElements.FIVE_ELEMENTS_HUO;
                case FiveElements.FIVE_ELEMENTS_HUO: return FiveElements.FIVE_ELEMENTS_JIN;
                default: return FiveElements.FIVE_ELEMENTS_UNKNOWN;
            }
        }

        /// <summary>The element that e generates.</summary>
        private static FiveElements Generates(FiveElements e)
        {
            switch (e)
            {
                case FiveElements.FIVE_ELEMENTS_JIN: return FiveElements.FIVE_ELEMENTS_SHUI;
                case FiveElements.FIVE_ELEMENTS_SHUI: return FiveElements.FIVE_ELEMENTS_MU;
                case FiveElements.FIVE_ELEMENTS_MU: return FiveElements.FIVE_ELEMENTS_HUO;
                case FiveElements.FIVE_ELEMENTS_HUO: return FiveElements.FIVE_ELEMENTS_TU;
                case FiveElements.FIVE_ELEMENTS_TU: return FiveElements.FIVE_ELEMENTS_JIN;
                default: return FiveElements.FIVE_ELEMENTS_UNKNOWN;
            }
        }

        /// <summary>
        /// IS_BY_RESTRAINED when the attacker's element restrains the defender's, RESTRAIN when the
        /// defender's restrains the attacker's, NORMAL otherwise or when either has no element.
        /// </summary>
        public static FiveEleRelation GetFiveEleRelation(FiveElements attacker, FiveElements defender)
        {
            if (!IsElement(attacker) || !IsElement(defender))
                return FiveEleRelation.NORMAL;
            if (Restrains(attacker) == defender)
                return FiveEleRelation.IS_BY_RESTRAINED;
            if (Restrains(defender) == attacker)
                return FiveEleRelation.RESTRAIN;
            return FiveEleRelation.NORMAL;
        }

        /// <summary>
        /// How element ele stands to owner: EQUAL when the same, BE_BORNED when owner generates
        /// ele, BE_RESTRAINED when owner restrains ele, NON otherwise.
        /// </summary>
        public static FiveEleBornRelation GetFiveEleBornRelation(FiveElements ele, FiveElements owner)
        {
            if (!IsElement(ele) || !IsElement(owner))
                return FiveEleBornRelation.BORN_RELATION_NON;
            if (ele == owner)
                return FiveEleBornRelation.BORN_RELATION_EQUAL;
            if (Generates(owner) == ele)
                return FiveEleBornRelation.BORN_RELATION_BE_BORNED;
            if (Restrains(owner) == ele)
                return FiveEleBornRelation.BORN_RELATION_BE_RESTRAINED;
            return FiveEleBornRelation.BORN_RELATION_NON;
        }
    }
}
