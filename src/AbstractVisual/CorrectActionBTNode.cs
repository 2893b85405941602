/*
 * Declares the fly target kinds and the model scale sources, each with an explicit value.
 */
namespace AbstractVisual
{
    public enum FlyType
    {
        FlyToPos = 1,
        FlyToTarget = 2
    }

    public enum ModelScaleFactor
    {
        default_config = 0,
        buff = 1,
    }
}
