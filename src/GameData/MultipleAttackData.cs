namespace GameData
{
    /// <summary>One step of multiple attack: each hit counts HitTimes times, AttackIntervalFrame apart.</summary>
    public class MultipleAttackData
    {
        public int HitTimes;
        public int AttackIntervalFrame;
    }
}
