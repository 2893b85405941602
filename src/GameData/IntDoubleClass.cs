namespace GameData
{
    /// <summary>
    /// An int key with a double value (for an item bonus: the key packs element, slot and type).
    /// </summary>
    public class IntDoubleClass
    {
        public int nKey;
        public double nValue;
    }
}
