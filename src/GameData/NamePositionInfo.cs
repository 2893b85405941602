namespace GameData
{
    /// <summary>
    /// A named position of a scene (a born point of a camp or team): where and how entities enter
    /// there, their facing, and the name colours and blood bars of entities placed there.
    /// </summary>
    public class NamePositionInfo
    {
        public LSVector vecPos;
        public bool bFaceRight;
        public BornParam param;
        public LColor localNameColor;
        public LColor watchedNameColor;
        public LColor allyNameColor;
        public LColor enemyNameColor;
        public string localBloodSpr;
        public string allyBloodSpr;
        public string enemyBloodSpr;
    }
}
