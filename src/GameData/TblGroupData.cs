namespace GameData
{
    /// <summary>A PvM copy group; typeId is an eGroupType value.</summary>
    public class TblGroupData
    {
        public int groupId;
        public int typeId;
    }
}
