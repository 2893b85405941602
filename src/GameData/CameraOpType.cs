namespace GameData
{
    /// <summary>
    /// What a scenario camera action does.
    /// </summary>
    public enum CameraOpType
    {
        Follow = 0,
        move = 1,
        Focus = 2,
    }
}
