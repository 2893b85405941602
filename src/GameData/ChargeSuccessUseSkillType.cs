namespace GameData
{
    /// <summary>
    /// When a charge skill uses its next skill after a successful charge.
    /// </summary>
    public enum ChargeSuccessUseSkillType
    {
        ChargeTriggerFrontifAtDown = 0,
        ChargeTriggerFrontAtOnce = 1,
        ChargeTriggerFrontifAtKey = 2,
    }
}
