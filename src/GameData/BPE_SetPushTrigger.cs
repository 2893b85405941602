namespace GameData
{
    /// <summary>
    /// The area (and its offset) in which a push is triggered.
    /// </summary>
    public class BPE_SetPushTrigger : BornParamEventBase
    {
        public int triggerAreaX;
        public int triggerAreaZ;
        public LSVector triggerOffset;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_SetPushTrigger o = other as BPE_SetPushTrigger;
            if (o == null)
                return;
            triggerAreaX = o.triggerAreaX;
            triggerAreaZ = o.triggerAreaZ;
            triggerOffset = o.triggerOffset;
        }
    }
}
