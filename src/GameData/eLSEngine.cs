namespace GameData
{
    /// <summary>
    /// Message ids the lockstep engine sends to entities (a hit landed). Numbers from 174000,
    /// apart from the other message id sets.
    /// </summary>
    public enum eLSEngine
    {
        LSSCE_EntityHitSuc = 174000,
        LSSCE_EntityHitSucVandalize,
    }
}
