namespace GameData
{
    /// <summary>
    /// How an entity is put into the scene (EntranceParam.typeBorn).
    /// </summary>
    public enum BornType
    {
        direct = 0,
        entranceAction = 1,
        Create = 2,
    }
}
