namespace GameData
{
    /// <summary>
    /// Base of the born-param events an entity is configured with; eventType tells which one.
    /// </summary>
    public class BornParamEventBase
    {
        public eBornParamEvent eventType;

        public virtual void Overwrite(BornParamEventBase other)
        {
            eventType = other.eventType;
        }
    }
}
