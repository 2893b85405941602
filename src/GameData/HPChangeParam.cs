namespace GameData
{
    /// <summary>
    /// What a HP change message carries: whose HP, the damage or recovery, the HP left, the shield
    /// left, whether it was a critical hit and the element relation of the hit.
    /// </summary>
    public class HPChangeParam
    {
        public long nNetID;
        public long nCurHp;
        public long nDamage;
        public long nRecover;
        public long nCurSteadyShield;
        public bool bCritical;
        public FiveEleRelation relation;
    }
}
