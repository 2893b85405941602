namespace Tableload
{
    /// <summary>
    /// One row of the PassiveSkill table.
    /// </summary>
    public class StrucCTblPassiveSkill
    {
        public int m_nPassiveCountDown;
        public string m_strPassiveTrigger;
        public string m_strTriggerParam;
        public string m_strPassiveEffect;
        public string m_strPassiveEffectParam;
    }
}
