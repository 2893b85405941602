/// <summary>
/// What the battle code means by a plain Config, in files that import both libLockstep and
/// GameData: the client settings of GameData.Config (inherited, same fields) and the lockstep
/// timing of libLockstep.Config. It sits in the global namespace, which the compiler searches
/// before imported namespaces, so a plain Config is never ambiguous.
/// </summary>
public class Config : GameData.Config
{
    public const int FRAME_RATE = libLockstep.Config.FRAME_RATE;

    public const double FRAME_TIME = libLockstep.Config.FRAME_TIME;

    protected Config() { }
}

namespace BattleLogic
{
    /// <summary>
    /// The same Config for files that import libLockstep and GameData inside the BattleLogic
    /// namespace, where imports are searched before the global namespace.
    /// </summary>
    public class Config : global::Config
    {
        protected Config() { }
    }
}
