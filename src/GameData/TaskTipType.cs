namespace GameData
{
    /// <summary>
    /// Which task tip the client shows with DgMsgID.ShowTaskTip: TaskTipType_End when the stage's
    /// task is done and the next one is awaited.
    /// </summary>
    public enum TaskTipType
    {
        TaskTipType_End = 1,
    }
}
