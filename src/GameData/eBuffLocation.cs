namespace GameData
{
    /// <summary>
    /// Where a buff icon shows on the HUD.
    /// </summary>
    public enum eBuffLocation
    {
        LeftBottom = 0,
        RightBottom = 1,
        LeftMiddle = 2,
        RightMiddle = 3,
        LeftTop = 4,
        Head = 5,
    }
}
