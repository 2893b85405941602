namespace GameData
{
    /// <summary>
    /// One setting a scenario applies to an actor: facing, position, offset, god mode or no hurt.
    /// </summary>
    public class stShowLooseData
    {
        public ShowLooseType showType;
        public bool bFaceLeft;
        public LSVector vecPos;
        public bool bBanOffset;
        public bool bGod;
        public bool bNotHurt;
    }
}
