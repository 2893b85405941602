/*
 * Writes log lines to a file opened by the constructor, creating the directory first and
 * optionally wiping it. Every write and Shutdown lock on this instance, so a write cannot
 * interleave with closing. Each line is flushed through both the writer and the stream, so it
 * reaches the file before the call returns. After Shutdown, or when built with enable false, all
 * log calls do nothing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using libLockstep;

namespace BattleLogic
{
    public class FrameSyncLogger : Logger
    {
        private FileStream fs;
        private StreamWriter sw;
        private bool enable = true;
        private string filePath;
        public string FilePath => filePath;
        private bool shutdown = false;
        public FrameSyncLogger(string dir, string fileName, bool enable, bool delete = false)
        {
            this.enable = enable;
            if (enable && !shutdown)
            {
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                else
                {
                    if (delete)
                    {
                        // With delete set, the whole directory and every file in it are removed
                        // recursively, not just the log file.
                        Directory.Delete(dir, true);
                        Directory.CreateDirectory(dir);
                    }
                }
                // The path is joined by plain concatenation, so dir needs a trailing separator:
                // "logs/" + "a.txt" gives "logs/a.txt", but "logs" gives "logsa.txt".
                filePath = dir + fileName;
                // Create truncates an existing file, so no old content stays after the new lines.
                fs = new FileStream(dir + fileName, FileMode.Create);
                sw = new StreamWriter(fs);
            }
        }

        public void Shutdown()
        {
            // Locks the same monitor as lock(this) in the writers, so a write in progress finishes
            // before the writer is closed.
            Monitor.Enter(this);
            if (sw != null)
            {
                sw.Flush();
                sw.Close();
            }
            // The writer stays non-null but closed, so this flag alone keeps later writes off it.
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
                // When enable was false no file was opened and sw and fs are null; this check
                // keeps them from being used.
                if (enable && !shutdown)
                {
                    sw.WriteLine(log);
                    sw.Flush();
                    fs.Flush();
                }
            }
        }

        /// <summary>
        /// The colour is ignored.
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
                    // Warnings and errors are written with no level marker, so they look the same
                    // as debug lines in the file.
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
        public void LogFormat(string log)
        {
            LogDebug(FormatLogString(log));
        }
        private string FormatLogString(string log)
        {
            StringBuilder builder = new StringBuilder();
            // The local time to the millisecond and a trailing space go before the message.
            builder.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff "));
            builder.Append(log);
            return builder.ToString();
        }
    }
}
