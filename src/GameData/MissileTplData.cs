namespace GameData
{
    /// <summary>
    /// The template of a missile launcher entity: its launch data and how many times one missile
    /// may hit.
    /// </summary>
    public class MissileTplData : EntityTplData
    {
        public int nMaxHitCount;
        public XplMissileLaunch.StructMissileLaunch XplMissileData;
    }
}
