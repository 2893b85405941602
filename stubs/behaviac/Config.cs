// Stands in for the behaviac runtime's behaviac.Config: runtime settings.
namespace behaviac
{
    /// <summary>
    /// The stand-in has no debugger connection; the port is only kept.
    /// </summary>
    public static class Config
    {
        public static int SocketPort { get; set; }
    }
}
