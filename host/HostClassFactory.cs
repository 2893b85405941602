using AbstractVisual;
using BattleLogic;

namespace Host
{
    /// <summary>
    /// The client's class factory: as LSClassFactory, but the ground pick loader is the client's
    /// (HostGroundPickLoader), which reads the parts' pick grids, and the effect manager and
    /// each entity's effect visual are the client's own (ClientEffectManager, ClientEffectVisual; the
    /// library's base classes play nothing).
    /// </summary>
    public class HostClassFactory : LSClassFactory
    {
        public override T CreateManager<T>()
        {
            if (typeof(T) == typeof(LSGroundPickLoader))
                return new HostGroundPickLoader() as T;
            if (typeof(T) == typeof(EffectManager))
                return new ClientEffectManager() as T;
            return base.CreateManager<T>();
        }

        public override T CreateComponent<T>()
        {
            if (typeof(T) == typeof(LSEffectVisual))
                return new ClientEffectVisual() as T;
            return base.CreateComponent<T>();
        }
    }
}
