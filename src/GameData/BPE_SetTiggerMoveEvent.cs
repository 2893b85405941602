namespace GameData
{
    /// <summary>
    /// The object moves when the entity of template triggerTemplateId reaches the trigger offset.
    /// </summary>
    public class BPE_SetTiggerMoveEvent : BornParamEventBase
    {
        public int triggerTemplateId;
        public LSVector triggerOffset;

        public override void Overwrite(BornParamEventBase other)
        {
            base.Overwrite(other);
            BPE_SetTiggerMoveEvent o = other as BPE_SetTiggerMoveEvent;
            if (o == null)
                return;
            triggerTemplateId = o.triggerTemplateId;
            triggerOffset = o.triggerOffset;
        }
    }
}
