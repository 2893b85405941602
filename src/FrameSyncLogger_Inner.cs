/*
 * Writes lock-step log lines to one file when enabled. Every level goes to that file unchanged,
 * under a lock on the instance. Shutdown closes the writer and turns later calls into no-ops.
 */
using libLockstep;
using System;
using System.IO;
using System.Threading;

namespace BattleLogic
{
    internal class FrameSyncLogger_Inner : libLockstep.Logger
    {
        private FileStream fs;
        private StreamWriter sw;
        private bool enable = true;
        private bool shutdown = false;

        public FrameSyncLogger_Inner(string dir, string fileName, bool enable)
        {
            // When disabled, no file is opened and fs and sw stay null; the enable check in every
            // write keeps them unused.
            this.enable = enable;
            if (enable && !shutdown)
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // dir and fileName are joined as given, so dir must end with a separator.
                fs = new FileStream(dir + fileName, FileMode.Create);
                sw = new StreamWriter(fs);
                // The chosen path is reported through LSLog's error channel.
                LSLog.LogError("FrameSyncLogger_Inner FilePath:" + dir + fileName);
            }
        }

        public void Shutdown()
        {
            Monitor.Enter(this);
            if (sw != null)
            {
                sw.Flush();
                // Closing the StreamWriter also closes fs, since the writer was built over it.
                sw.Close();
            }
            shutdown = true;
            Monitor.Exit(this);
        }

        public void LogInfo(string log)
        {
            LogDebug(log);
        }

        public void LogDebug(string log)
        {
            lock (this)
            {
                if (enable && !shutdown)
                {
                    sw.WriteLine(log);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }

        /// <summary>
        /// The color argument is ignored.
        /// </summary>
        public void LogDebug(string log, ConsoleColor color)
        {
            LogDebug(log);
        }

        public void LogWarning(string log)
        {
            lock (this)
            {
                if (enable && !shutdown)
                {
                    sw.WriteLine(log);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }

        public void LogError(string log)
        {
            lock (this)
            {
                if (enable && !shutdown)
                {
                    sw.WriteLine(log);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }
    }
}
