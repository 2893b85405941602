namespace GameData
{
    /// <summary>
    /// The object may be pushed only by the entity of template triggerTemplateId.
    /// </summary>
    public class BPE_CheckCanPushMoveEvent : BornParamEventBase
    {
        public int triggerTemplateId;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_CheckCanPushMoveEvent o = other as BPE_CheckCanPushMoveEvent;
            if (o == null)
                return;
            triggerTemplateId = o.triggerTemplateId;
        }
    }
}
