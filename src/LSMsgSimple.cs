namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 147000, apart from the other message id sets.
    /// </summary>
    public static class LSMsgSimple
    {
        /// <summary>
        /// A buff was added (entity, buff): LSBuffSystem sends it by this name,
        /// LSSceneJumpPointSpawner.cs:44 registers the bare 82.
        /// </summary>
        public const int BuffEvent_OnAddBuff = 82;
        public const int BuffEvent_OnBuffStacksChanged = 147001;
    }
}
