namespace GameData
{
    /// <summary>
    /// The entity is born with these buffs.
    /// </summary>
    public class BPE_BornWithBuff : BornParamEventBase
    {
        public int[] buffList;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_BornWithBuff o = other as BPE_BornWithBuff;
            if (o == null)
                return;
            buffList = o.buffList;
        }
    }
}
