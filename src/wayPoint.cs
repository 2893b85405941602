namespace BattleLogic
{
    /// <summary>
    /// One point of a walking path: where to go, whether to face the target (or else face right
    /// as bFaceRight says) and whether to run. Path lists of these are snapshotted through
    /// BattleLogicExtension.Overwrite.
    /// </summary>
    public class wayPoint
    {
        public LSVector ptDestPos;
        public bool bFaceTarget;
        public bool bFaceRight;
        public bool bRunFlag;

        public void Overwrite(wayPoint other)
        {
            ptDestPos = other.ptDestPos;
            bFaceTarget = other.bFaceTarget;
            bFaceRight = other.bFaceRight;
            bRunFlag = other.bRunFlag;
        }
    }
}
