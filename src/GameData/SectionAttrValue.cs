namespace GameData
{
    /// <summary>
    /// An attribute value that grows by level: nValue at level 0 plus nSection per level.
    /// </summary>
    public class SectionAttrValue
    {
        public int nValue;
        public int nSection;

        /// <summary>A new value with both parts 0 (a fresh object each time).</summary>
        public static SectionAttrValue Zero
        {
            get { return new SectionAttrValue(); }
        }
    }
}
