namespace GameData
{
    /// <summary>
    /// Named source paths of buffs added by items.
    /// </summary>
    public static class SBuffPathCollect
    {
        /// <summary>The buff comes from using a copy item.</summary>
        public const eSrcPath BPC_BUFFER_FROM_COPY_ITEM_TYPE = eSrcPath.AddBuff;
    }
}
