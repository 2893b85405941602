namespace BattleLogic
{
    /// <summary>
    /// How the client shows a damage number or floating text: the first entry of the object[]
    /// sent with the damage-label messages (normal, critical, restrain, miss, black number).
    /// </summary>
    public enum ShowDamageLabType
    {
        DLT_NORMAL_SELF,
        DLT_NORMAL_ENEMY,
        DLT_Critical_SELF,
        DLT_Restrain_SELF,
        DLT_Restrain_MONSTER,
        DLT_DeRestrain_SELF,
        DLT_DeRestrain_MONSTER,
        DLT_Miss_HCD,
        BalckNumber,
    }
}
