namespace GameData
{
    /// <summary>
    /// Picking up copy item nItemID sends guide event nEventID.
    /// </summary>
    public class PickUpItmeTriggerData
    {
        public int nItemID;
        public int nEventID;
    }
}
