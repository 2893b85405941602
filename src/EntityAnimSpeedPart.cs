namespace BattleLogic
{
    /// <summary>Speed factor key (see AnimSpeedModifyType) of the behaviour restrictions (frozen, dizzy …).</summary>
    public static class EntityAnimSpeedPart
    {
        public const int Behaviour = 12;
    }
}
