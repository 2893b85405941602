
/*
 * Upload hooks with empty bodies; they do nothing unless overridden.
 */
namespace BattleLogic
{
    public class LogUploader : LSSingleton<LogUploader>
    {
        public virtual void DoUpLoadInMainThread(Callback call)
        {

        }

        public virtual void UploadLagRecord(string filePath)
        {

        }
    }
}
