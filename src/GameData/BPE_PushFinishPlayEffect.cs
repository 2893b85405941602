namespace GameData
{
    /// <summary>
    /// When a push ends, the effect and sound played at the trigger offset.
    /// </summary>
    public class BPE_PushFinishPlayEffect : BornParamEventBase
    {
        public string effectID;
        public string audioID;
        public LSVector triggerOffset;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_PushFinishPlayEffect o = other as BPE_PushFinishPlayEffect;
            if (o == null)
                return;
            effectID = o.effectID;
            audioID = o.audioID;
            triggerOffset = o.triggerOffset;
        }
    }
}
