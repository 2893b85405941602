namespace GameData
{
    /// <summary>
    /// A guide event sent when the entity reaches a position (isEnterTrigger 1 or 2 picks how the
    /// position is checked).
    /// </summary>
    public class EntityTriggerData
    {
        public int EventId;
        public int isEnterTrigger;
        public LVector3 targetPosition;
    }
}
