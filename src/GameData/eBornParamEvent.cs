namespace GameData
{
    /// <summary>
    /// Event types in a BornParamEventCollection.
    /// </summary>
    public enum eBornParamEvent
    {
        eBornParamEvent_PushFinish = 0,
        ePushSpeed = 1,
        ePushTriggerCollsion = 2,
        BornWithBuff = 3,
        BornParamEvent_SetTiggerMoveEvent = 4,
        BornParamEvent_CheckCanPushMoveEvent = 5,
    }
}
