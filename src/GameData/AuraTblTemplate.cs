namespace GameData
{
    /// <summary>
    /// An aura template from the buff table: the buff it gives, range and radius, period and
    /// duration, whether it follows its owner (and at which offset) and which targets it takes.
    /// </summary>
    public class AuraTblTemplate
    {
        public int nAuraID;
        public int nAuraBuffID;
        public eBuffKind ebuffKind;
        public eAuraRange auraRange;
        public eBuffAttachMode buffAttachMode;
        public int nAuraRadius;
        /// <summary>Frames between two applications.</summary>
        public int IntervalTime;
        /// <summary>Duration in frames.</summary>
        public int DuraTime;
        public bool bAuraFollow;
        public bool bAuraAutoEnd;
        public int nFollowOffsetX;
        public int nFollowOffsetY;
        public int nFollowOffsetZ;
    }
}
