/*
 * Keeps one AsyncCopyInfo made with the object; GetAsyncCopyInfo returns whatever the public field
 * currently holds.
 */
namespace GameData
{
    /// <summary>Offline PK settings (Table/OfflinePkModuleData.xml).</summary>
    public class OfflinePkModuleData
    {
        public AsyncCopyInfo asyncCopyInfo = new AsyncCopyInfo();

        public AsyncCopyInfo GetAsyncCopyInfo()
        {
            return asyncCopyInfo;
        }
    }
}
