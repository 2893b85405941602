/*
 * Writes filtered log lines to a single file and can pack the file's directory into a zip for
 * upload. The constructor opens the file. Each Log method checks CheckLogCondition and writes
 * under a lock on the instance. Shutdown closes the writer and sets the flag that turns later
 * writes into no-ops. UploadFile builds an archive name and starts a background thread. That
 * thread zips every file in the directory, deletes the sources except the open log, and passes the
 * upload to LogUploader for the main thread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Lockstep;
using System.Linq;
using System.Threading;
using GameData;

namespace BattleLogic
{
    public class FileLogger : ILogger
    {
        private FileStream fs;
        private StreamWriter sw;

        private string logDir;

        /// <summary>
        /// Set by Shutdown; every write path reads it under the lock.
        /// </summary>
        private bool shutdown = false;

        private Thread zipThread;

        /// <summary>
        /// Upper bound on the files DeleteExpiredLogFile keeps; holds the largest ushort until the
        /// constructor sets it.
        /// </summary>
        private ushort logSavedMaxCount = ushort.MaxValue;
        /// <summary>
        /// Written by CreateUpLoadZipFile and read later by CreatZip on the worker thread, so these
        /// two fields are state shared between threads.
        /// </summary>
        private string filesToZipPath = "";
        private string creatZipFilsPath = "";
        public FileLogger(string filePath, ushort logMaxCount,bool delete = false)
        {

            logSavedMaxCount = logMaxCount;
            // Takes everything before the last '/', so filePath must contain one; "a/b/log.txt"
            // gives "a/b".
            logDir = filePath.Substring(0, filePath.LastIndexOf('/'));

            if (!shutdown)
            {
                if (!Directory.Exists(logDir))
                {
                    Directory.CreateDirectory(logDir);
                }
                else
                {
                    // With delete set, an existing directory is removed along with its files and
                    // then recreated empty.
                    if (delete)
                    {
                        Directory.Delete(logDir, true);
                        Directory.CreateDirectory(logDir);
                    }
                }

                // FileMode.Create truncates any existing file at the same path.
                fs = new FileStream(filePath, FileMode.Create);
                sw = new StreamWriter(fs);
            }
        }

        /// <summary>
        /// LogType.Log
        /// </summary>
        public override void LogDebug(string log)
        {
            if (CheckLogCondition(LogType.Log))
            {
                // The lock pairs with Shutdown so no line is written to a closed writer.
                lock (this)
                {
                    if (!shutdown)
                    {
                        sw.WriteLine(log);
                        // Flushing both the writer and the stream after each line puts the text on
                        // disk at once, so it survives if the process stops.
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// LogType.Warning
        /// </summary>
        public override void LogWarning(string log)
        {
            // Same write path as LogDebug, but filtered as LogType.Warning.
            if (CheckLogCondition(LogType.Warning))
            {
                lock (this)
                {
                    if (!shutdown)
                    {
                        sw.WriteLine(log);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// LogType.Error
        /// </summary>
        public override void LogError(string log)
        {
            if (CheckLogCondition(LogType.Error))
            {
                lock (this)
                {
                    if (!shutdown)
                    {
                        sw.WriteLine(log);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// LogType.Exception
        /// </summary>
        public override void LogException(string exception)
        {
            // CheckLogCondition lets exceptions through whenever logging is on and the tag
            // matches, whatever FilterLogType is.
            if (CheckLogCondition(LogType.Exception))
            {
                lock (this)
                {
                    if (!shutdown)
                    {
                        sw.WriteLine(exception);
                        sw.Flush();
                        fs.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// string.Format throws a FormatException when the format and the arguments don't match;
        /// the catch then logs that exception instead of the line.
        /// </summary>
        public override void LogDebugFormat(string format, params object[] args)
        {
            try
            {
                var log = string.Format(format, args);
                this.LogDebug(log);
            }
            catch (Exception exc)
            {
                this.LogException(exc.ToString());
            }
        }

        public override void LogWarningFormat(string format, params object[] args)
        {
            try
            {
                var log = string.Format(format, args);
                this.LogWarning(log);
            }
            catch (Exception exc)
            {
                this.LogException(exc.ToString());
            }
        }

        public override void LogErrorFormat(string format, params object[] args)
        {
            try
            {
                var log = string.Format(format, args);
                this.LogError(log);
            }
            catch (Exception exc)
            {
                this.LogException(exc.ToString());
            }
        }

        public override void Shutdown()
        {
            // The base Shutdown runs first. The writer is then closed under the same lock the Log
            // methods take, so any write in progress finishes before the close.
            base.Shutdown();
            if (fs != null)
            {
                Monitor.Enter(this);
                if (!shutdown)
                {
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Close();
                    }
                }
                shutdown = true;
                Monitor.Exit(this);
                fs.Close();
                // With fs null, a second Shutdown call skips the whole block.
                fs = null;
            }
        }

        public void UploadFile(string fileTag)
        {
            try
            {
                // Errors from building the name or starting the thread go to this logger's own
                // file through LogError.
                CreateUpLoadZipFile(logDir);
            }
            catch (Exception e)
            {
                LogError(e.ToString());
            }
        }

        private void CreateUpLoadZipFile(string filesPath)
        {
            if (!Directory.Exists(filesPath))
            {
                LSLog.LogError("filesPath can not find:" + filesPath);
                return;
            }

            var files = Directory.GetFiles(filesPath);
            if (files == null || files.Length == 0)
            {
                LSLog.LogError("filesPath No files:" + filesPath);
                return;
            }

            // The archive name prefix is logDir with LoggerConfig.FileBasePath removed, all '/'
            // dropped and '-' appended; base "root" and logDir "root/battle" give "battle-".
            string zipName = logDir.Replace(LoggerConfig.FileBasePath, "");

            zipName = zipName.Replace("/", "") + "-";

            // Splits the first file's name, relative to filesPath, on '_'. With four or more
            // parts, the second and third are kept. A file "\x_12_34_y.log" gives "12_34" in the
            // archive name. Which file comes first depends on the order Directory.GetFiles
            // returns.
            var strSplit = (files[0].Replace(filesPath, "")).Split('_');

            if (strSplit.Length >= 4)
            {
                 // The time stamp comes from TimeUtil.ServerNow to the minute, so two uploads in
                 // the same minute with the same name parts target the same path.
                 creatZipFilsPath = filesPath + zipName + strSplit[1] + "_" + strSplit[2] + "_" + TimeUtil.ServerNow.ToString("yyyy-MM-dd-HH-mm") + ".zip";

            }
            else
            {
                 creatZipFilsPath = filesPath + zipName + TimeUtil.ServerNow.ToString("yyyy-MM-dd-HH-mm") + ".zip";
            }

            filesToZipPath = filesPath;
            // Only one zip thread runs at a time; a call made while it is alive just overwrites
            // the shared path fields.
            if (zipThread == null || !zipThread.IsAlive)
            {
                zipThread = new Thread(new ThreadStart(CreatZip));
                zipThread.Start();
            }
        }

        private void CreatZip()
        {
            // The list is taken before the archive is created, so that archive is neither added to
            // itself nor deleted below.
            var files = Directory.GetFiles(filesToZipPath);
            try
            {
                using (var stream = new ZipOutputStream(File.Create(creatZipFilsPath)))
                {
                    // 9 is SharpZipLib's highest compression level.
                    stream.SetLevel(9);
                    byte[] buffer = new byte[4096];

                    foreach (string file in files)
                    {
                        ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                        // Each entry is stamped with the local clock at zip time, not the file's
                        // own time.
                        entry.DateTime = DateTime.Now;
                        stream.PutNextEntry(entry);

                        using (FileStream fs = File.OpenRead(file))
                        {
                            int sourceBytes;
                            do
                            {
                                // The loop ends on a zero-byte read; that final Write writes
                                // nothing.
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                stream.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }
                    }
                    stream.Finish();
                    stream.Close();
                }

                // Every source file except the one still open for logging is deleted only after
                // the archive is finished, so a failure keeps the logs.
                var activeStream = this.fs;
                string activeFile = activeStream != null ? Path.GetFullPath(activeStream.Name) : null;
                foreach (string file in files)
                {
                    if (activeFile != null && Path.GetFullPath(file) == activeFile)
                    {
                        continue;
                    }
                    File.Delete(file);
                }
                // LogUploader's own DoUpLoadInMainThread is empty, so the upload only happens
                // through an override.
                LogUploader.Instance.DoUpLoadInMainThread(UpLoadZip);
            }
            catch (Exception e)
            {
                // Any failure, including one in File.Delete, is logged through LSLog and skips the
                // upload.
                LSLog.LogError(string.Format("Exception during processing {0}", e));
            }
        }

        private void UpLoadZip()
        {
            LogUploader.Instance.UploadLagRecord(creatZipFilsPath);
        }

        /// <summary>
        /// Keeps the newest logSavedMaxCount files by creation time. With 12 files and a limit of
        /// 10, the list is sorted oldest first and the first 2 are deleted.
        /// </summary>
        private void DeleteExpiredLogFile()
        {
            try
            {
                if (!Directory.Exists(logDir))
                {
                    LSLog.LogError("log filr dir not exist :" + logDir);
                    return;
                }

                List<string> fileNames = Directory.GetFiles(logDir).ToList();
                if (fileNames.Count <= logSavedMaxCount)
                {
                    return;
                }

                LSUtils.Sort(fileNames, (p1, p2) =>
                {
                    var fileInfo1 = new FileInfo(p1);
                    var fileInfo2 = new FileInfo(p2);
                    // Compares ascending by creation ticks, so the oldest files sort to the front.
                    return fileInfo1.CreationTime.Ticks.CompareTo(fileInfo2.CreationTime.Ticks);
                });

                int deleteCount = fileNames.Count - logSavedMaxCount;
                for (int i = 0; i < deleteCount; i++)
                {
                    File.Delete(fileNames[i]);
                }
            }
            catch (Exception e)
            {
                LSLog.LogException(e);
            }
        }
    }
}
