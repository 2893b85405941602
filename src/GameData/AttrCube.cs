namespace GameData
{
    /// <summary>
    /// One attribute change of a buff: the attribute, its value and its ratio part.
    /// </summary>
    public class AttrCube
    {
        public AttrID nAttrID;
        public int nAttrValue;
        public int nRatio;

        /// <summary>A new cube with every field 0.</summary>
        public static AttrCube Zero()
        {
            return new AttrCube();
        }
    }
}
