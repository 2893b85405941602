namespace BattleLogic
{
    /// <summary>
    /// Names of the hit, knock-back and death actings a behaviour plays (acting names of the act
    /// templates); each constant is the acting's own name.
    /// </summary>
    public static class EntityActions
    {
        public const string BehitProtect = "BehitProtect";
        public const string BounceCommon = "BounceCommon";
        public const string DeadLay = "DeadLay";
        public const string Dizzy = "Dizzy";
        public const string HitBack_Back = "HitBack_Back";
        public const string HitBack_BehitProtect = "HitBack_BehitProtect";
        public const string HitBack_BounceCommon = "HitBack_BounceCommon";
        public const string HitBack_DeadLay = "HitBack_DeadLay";
        public const string HitBack_LayCommon = "HitBack_LayCommon";
        public const string HitBack_Throw = "HitBack_Throw";
        public const string HitBack_ThrowDead_01 = "HitBack_ThrowDead_01";
        public const string LayCommon = "LayCommon";
        public const string ThrowDead = "ThrowDead";
        public const string shouji_01 = "shouji_01";
        public const string sizhaoyishi = "sizhaoyishi";
    }
}
