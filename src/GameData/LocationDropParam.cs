namespace GameData
{
    /// <summary>
    /// Where a placed entity's drop lands.
    /// </summary>
    public class LocationDropParam
    {
        public LSVector dropPos;
    }
}
