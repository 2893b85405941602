namespace GameData
{
    /// <summary>
    /// The speed a pushed object moves at.
    /// </summary>
    public class BPE_SetPushSpeed : BornParamEventBase
    {
        public int speed;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_SetPushSpeed o = other as BPE_SetPushSpeed;
            if (o == null)
                return;
            speed = o.speed;
        }
    }
}
