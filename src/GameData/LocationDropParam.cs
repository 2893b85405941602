namespace GameData
{
    /// <summary>
    /// Where a placed entity's drop lands, and the effect and sound played there.
    /// </summary>
    public class LocationDropParam
    {
        public LSVector dropPos;
        public string dropEffect;
        public string dropSound;
    }
}
