using AbstractVisual;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// The client's class factory: as the library's, but the ground pick loader is the client's
    /// (HostGroundPickLoader), which reads the parts' pick grids.
    /// </summary>
    public class HostClassFactory : LSClassFactory
    {
        public override T CreateManager<T>()
        {
            if (typeof(T) == typeof(LSGroundPickLoader))
                return new HostGroundPickLoader() as T;
            return base.CreateManager<T>();
        }
    }
}
