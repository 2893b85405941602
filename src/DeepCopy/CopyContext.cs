namespace DeepCopy
{
    /// <summary>
    /// State shared by the copy delegates of one deep copy (DeepCopyDelegate,
    /// DeepCopyToDelegate). The copiers that fill it are generated outside this source.
    /// </summary>
    public sealed class CopyContext
    {
    }
}
