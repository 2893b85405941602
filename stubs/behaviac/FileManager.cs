// Stands in for the behaviac runtime's behaviac.FileManager: how the Workspace reads tree files.
using System.IO;

namespace behaviac
{
    /// <summary>
    /// The last one constructed is the one the Workspace uses; a game subclasses it to read from
    /// its own data folder. This one reads the path as given.
    /// </summary>
    public class FileManager
    {
        private static FileManager s_instance;

        public FileManager()
        {
            s_instance = this;
        }

        public static FileManager Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new FileManager();
                return s_instance;
            }
        }

        /// <summary>
        /// The bytes of filePath + ext, or null when there is no such file.
        /// </summary>
        public virtual byte[] FileOpen(string filePath, string ext)
        {
            string file = filePath + ext;
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
    }
}
