namespace GameData
{
    /// <summary>
    /// Message ids the lockstep engine sends to entities (a hit landed). A hit landed is 144, the id
    /// LSMissileBehavior registers and throws down to its states (and hit conditions register).
    /// </summary>
    public enum eLSEngine
    {
        LSSCE_EntityHitSuc = 144,
        LSSCE_EntityHitSucVandalize,
    }
}
