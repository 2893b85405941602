/// <summary>
/// Lazily creates one shared T per type through
/// AbstractVisual.LSClassFactory.Instance.CreateManager, and returns null, retrying on later reads,
/// until the factory exists.
/// </summary>
public abstract class LSSingleton<T> where T : class, new()
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null && AbstractVisual.LSClassFactory.Instance != null)
            {
                instance = AbstractVisual.LSClassFactory.Instance.CreateManager<T>();
            }
            return instance;
        }
    }

    protected LSSingleton() { }
}
