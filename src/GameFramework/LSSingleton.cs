namespace GameFramework
{
    /// <summary>
    /// The framework's name for the global LSSingleton: GameFramework.LSSingleton&lt;T&gt;.Instance
    /// is the same instance as LSSingleton&lt;T&gt;.Instance.
    /// </summary>
    public abstract class LSSingleton<T> : global::LSSingleton<T> where T : class, new()
    {
        protected LSSingleton() { }
    }
}
