
/*
 * Keeps one logger per game log module and routes battle log calls to it, filtering each message
 * and optionally prefixing it with a timestamp. Callers may first store a per-module argument
 * string with SetLogArg, then create the module's file, Unity or editor logger. Creation reads
 * that string through ParseLogArgs to get filter settings and gives the logger a tag derived from
 * the battle's scene type by ParseLogTag. CanLog and the Log methods look the logger up by the
 * module's integer value and ask it whether its own tag and the message type, plus the level for
 * CanLog, pass its filters. File logger creation, CanLog, the Log methods and Upload are all gated
 * by the static canLogBySever flag, and ShutDown closes and forgets every logger.
 */
namespace BattleLogic
{
    public class GameLogManager : LSBase
    {
        /// <summary>
        /// Process-wide switch shared by every instance. While it is false, CreateLogFile builds
        /// nothing, CanLog returns false, and the Log and Upload methods return without effect, but
        /// Unity and editor loggers can still be created.
        /// </summary>
        public static bool canLogBySever = false;
        private ILogger gameScoreLog = null;
        /// <summary>
        /// Keyed by the integer value of the GameLogModule, plus key 11 for the editor logger. Each
        /// key holds at most one logger, the first one created.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, ILogger> dictLoggers = new System.Collections.Generic.Dictionary<int, ILogger>();
        /// <summary>
        /// Read only when the module's logger is created, so a value set later does not change an
        /// existing logger.
        /// </summary>
        private System.Collections.Generic.Dictionary<GameLogModule, string> dictLogArg = new System.Collections.Generic.Dictionary<GameLogModule, string>();
        public GameLogManager(LSGame game) : base(game) { }
        /// <summary>
        /// Builds a file logger for the module once. A later call for a module that already has a
        /// logger of any kind does nothing and keeps the old file path.
        /// </summary>
        public void CreateLogFile(GameLogModule glm, string filePath)
        {
            if (canLogBySever)
            {
                int tag;
                // Maps the scene type to a tag (for example, pvp gives 1). It becomes the logger's
                // TagUse, which CanLog and the Log methods test against the logger's own tag
                // filter.
                ParseLogTag((CopyAndSceneType)game.BattleSeedData.type, out tag);
                if (!dictLoggers.ContainsKey((int)glm))
                {
                    // These defaults apply only when no argument string is stored for the module.
                    // A stored but empty or malformed string makes ParseLogArgs return all zeros
                    // instead, so no logger is made.
                    ushort num = 1;
                    int type = 2;
                    int tag_used = 10;
                    int objs = 2;
                    int level = 0;

                    string separator = string.Empty;
                    if (dictLogArg.TryGetValue(glm, out separator))
                    {
                        ParseLogArgs(separator, out num, out type, out tag_used, out objs, out level);
                    }

                    // A zero count turns off this module's logger entirely. It comes from a string
                    // whose first field is 0 or one that does not split into five parts.
                    if (num > 0)
                    {
                        FileLogger fileLogger = new FileLogger(filePath, num, false);
                        fileLogger.FilterLogType = (LogType)type;
                        fileLogger.FilterLogTag = (LogTag)tag_used;
                        fileLogger.FilterLogObject = (LogObject)objs;
                        fileLogger.FilterLogLevel = (LogLevel)level;
                        fileLogger.TagUse = (LogTag)tag;
                        fileLogger.bFormatLogString = UseFormatLog(glm);
                        dictLoggers.Add((int)glm, fileLogger);
                    }
                }
            }
        }
        /// <summary>
        /// Works like CreateLogFile but is not gated by canLogBySever, so this logger can exist
        /// while server logging is off. Its messages still go through the gated Log methods.
        /// </summary>
        public void CreateUnityLog(GameLogModule glm)
        {
            int tag;
            ParseLogTag((CopyAndSceneType)game.BattleSeedData.type, out tag);
            if (!dictLoggers.ContainsKey((int)glm))
            {
                ushort num = 1;
                int type = 2;
                int tag_used = 10;
                int objs = 2;
                int level = 0;

                string separator = string.Empty;
                if (dictLogArg.TryGetValue(glm, out separator))
                {
                    ParseLogArgs(separator, out num, out type, out tag_used, out objs, out level);
                }

                if (num > 0)
                {
                    UnityLogger unityLogger = new UnityLogger();
                    unityLogger.FilterLogType = (LogType)type;
                    unityLogger.FilterLogTag = (LogTag)tag_used;
                    unityLogger.FilterLogObject = (LogObject)objs;
                    unityLogger.FilterLogLevel = (LogLevel)level;
                    unityLogger.TagUse = (LogTag)tag;
                    unityLogger.bFormatLogString = UseFormatLog(glm);
                    dictLoggers.Add((int)glm, unityLogger);
                }
            }
        }
        public void CreatEditorLogger()
        {
            // Key 11 lives in the same table as module loggers. So GetLogger for a module whose
            // value is 11 returns this logger, and the other Create methods then do nothing for
            // that module. With formatting off, FormatLogString hands its messages back unchanged.
            if (!dictLoggers.ContainsKey(11))
            {
                EditorLogger logger = new EditorLogger();
                logger.bFormatLogString = false;
                logger.FilterLogTag = LogTag.all;
                logger.FilterLogType = LogType.Log;
                dictLoggers.Add(11, logger);
            }
        }
        /// <summary>
        /// Returns null when the module has no logger, including when creation was skipped by the
        /// gate or by a zero count.
        /// </summary>
        public ILogger GetLogger(GameLogModule glm)
        {
            ILogger logger = null;
            dictLoggers.TryGetValue((int)glm, out logger);
            return logger;
        }
        /// <summary>
        /// Replaces any earlier string for the module. It takes effect only if it runs before that
        /// module's Create call.
        /// </summary>
        public void SetLogArg(GameLogModule glm, string arg)
        {
            if (!dictLogArg.ContainsKey(glm))
            {
                dictLogArg.Add(glm, arg);
            }
            else
            {
                dictLogArg[glm] = arg;
            }
        }
        /// <summary>
        /// Expects five fields separated by ';': count, type, tag, a ','-separated list of object
        /// flags that are ORed together, and level. For example, "3;2;10;1,4;0" gives count 3, type
        /// 2, tag 10, objects 1|4 = 5 and level 0.
        /// </summary>
        public void ParseLogArgs(string logarg, out ushort count, out int type, out int tag, out int objects, out int level)
        {
            // All outputs start at zero, so a null, empty or wrong-length string leaves every
            // value at zero and overrides the caller's defaults. Non-numeric fields make Parse
            // throw, and a count above 65535 overflows ushort.Parse.
            count = 0;
            type = 0;
            tag = 0;
            objects = 0;
            level = 0;
            if (!string.IsNullOrEmpty(logarg))
            {
                string[] args = logarg.Split(new char[]
                {
                ';'
                });
                if (args.Length == 5)
                {
                    count = ushort.Parse(args[0]);
                    type = int.Parse(args[1]);
                    tag = int.Parse(args[2]);
                    string[] array2 = args[3].Split(new char[]
                    {
                    ','
                    });
                    // Element 0 seeds the value and each pass ORs in the next element, so every
                    // element ends up combined. For "1,4,8": i=0 gives 1|4 = 5, i=1 gives 5|8 =
                    // 13, and i=2 adds nothing.
                    for (int i = 0; i < array2.Length; i++)
                    {
                        if (i == 0)
                        {
                            objects = int.Parse(array2[i]);
                        }
                        if (i + 1 < array2.Length)
                        {
                            objects |= int.Parse(array2[i + 1]);
                        }
                    }
                    level = int.Parse(args[4]);
                }
            }
        }
        /// <summary>
        /// Related scene types share one tag value. Any type not listed falls to 10, the same value
        /// as the default tag filter in the Create methods.
        /// </summary>
        public void ParseLogTag(CopyAndSceneType type, out int tag)
        {
            switch (type)
            {
                case CopyAndSceneType.pvp:// PVP
                    tag = 1;
                    break;
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.team_elimit:
                case CopyAndSceneType.team_nightmare:
                    tag = 2;
                    break;
                case CopyAndSceneType.team_mythic:// Mythic
                case CopyAndSceneType.team_mythic_elimit:
                    tag = 3;
                    break;
                case CopyAndSceneType.moba:// Moba
                    tag = 4;
                    break;
                case CopyAndSceneType.tsports:
                    tag = 5;
                    break;
                case CopyAndSceneType.free_fight:
                case CopyAndSceneType.free_fight_2v2:// free_fight
                    tag = 9;
                    break;
                default:
                    tag = 10;
                    break;
            }
        }
        /// <summary>
        /// Lockstep, frame and frame-data modules get raw messages with no timestamp prefix. Every
        /// other module gets FormatLogString's prefix.
        /// </summary>
        public bool UseFormatLog(GameLogModule glm)
        {
            switch (glm)
            {
                case GameLogModule.lockstep:
                case GameLogModule.lockstep_main:
                case GameLogModule.lockstep_predict:
                case GameLogModule.lockstep_rollback:
                case GameLogModule.lockstep_predict_visual:
                case GameLogModule.csframe:
                case GameLogModule.frame_md5:
                case GameLogModule.frame_key_data:
                    return false;
            }
            return true;
        }
        public void LogScore(string log)
        {
        }
        /// <summary>
        /// The form the score manager calls, with two flags; like LogScore(string) it writes nothing.
        /// </summary>
        public void LogScore(string log, bool flag1, bool flag2)
        {
            LogScore(log);
        }
        /// <summary>
        /// Unlike the Log methods, this also checks the level. It returns false when the gate is
        /// off or the module has no logger.
        /// </summary>
        public bool CanLog(GameLogModule glm, LogLevel level, LogType type = LogType.Log)
        {
            if (!canLogBySever)
            {
                return false;
            }
            ILogger logger = null;
            dictLoggers.TryGetValue((int)glm, out logger);
            return (logger != null) && logger.IsLogTagAllowed(logger.TagUse) 
                && logger.IsLogTypeAllowed(type) && logger.IsLogLevelAllowed(level);
        }

        /// <summary>
        /// Filters on tag and type only. The level is not tested here; CanLog is the method that
        /// tests it.
        /// </summary>
        public void LogDebug(GameLogModule glm, string log)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Log))
                {
                    logger.LogDebug(FormatLogString(logger, LogType.Log, log));
                }
            }
        }
        public void LogException(GameLogModule glm, string exception)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Exception))
                {
                    logger.LogException(FormatLogString(logger, LogType.Exception, exception));
                }
            }
        }
        public void LogWarning(GameLogModule glm, string log)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Warning))
                {
                    logger.LogWarning(FormatLogString(logger, LogType.Warning, log));
                }
            }
        }
        public void LogError(GameLogModule glm, string log)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Error))
                {
                    logger.LogError(FormatLogString(logger, LogType.Error, log));
                }
            }
        }
        /// <summary>
        /// Passes the format and arguments straight to the logger, skipping FormatLogString, so no
        /// timestamp prefix is added here whatever bFormatLogString says.
        /// </summary>
        public void LogWarningFormat(GameLogModule glm, string format, params object[] args)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Warning))
                {
                    logger.LogWarningFormat(format, args);
                }
            }
        }
        public void LogErrorFormat(GameLogModule glm, string format, params object[] args)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger.IsLogTagAllowed(logger.TagUse) && logger.IsLogTypeAllowed(LogType.Error))
                {
                    logger.LogErrorFormat(format, args);
                }
            }
        }
        public string FormatLogString(ILogger logger, LogType tag, string log)
        {
            if (logger.bFormatLogString)
            {
                return FormatLogString(tag, log);
            }
            return log;
        }
        /// <summary>
        /// Builds local time with milliseconds, a space, the type name, a space and the message.
        /// For example, LogType.Warning with "hit" ends in "Warning hit".
        /// </summary>
        public string FormatLogString(LogType tag, string log)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff "));
            stringBuilder.Append(tag.ToString());
            stringBuilder.Append(" ");
            stringBuilder.Append(log);
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Only file loggers upload. The logger is shut down before UploadFile runs and stays in
        /// the table afterwards, so later log calls for this module still reach it.
        /// </summary>
        public void Upload(GameLogModule glm, string fileTag)
        {
            if (canLogBySever)
            {
                ILogger logger = null;
                dictLoggers.TryGetValue((int)glm, out logger);
                if (logger != null && logger is FileLogger)
                {
                    logger.Shutdown();
                    (logger as FileLogger).UploadFile(fileTag);
                }
            }
        }
        /// <summary>
        /// Shuts down every stored logger, including the editor logger, then empties the table so
        /// the Create methods can build new ones. Argument strings in dictLogArg are kept.
        /// </summary>
        public void ShutDown()
        {
            foreach (System.Collections.Generic.KeyValuePair<int, ILogger> current in dictLoggers)
            {
                ILogger value = current.Value;
                if (value != null)
                {
                    value.Shutdown();
                }
            }
            dictLoggers.Clear();
            if (gameScoreLog != null)
            {
                gameScoreLog.Shutdown();
                gameScoreLog = null;
            }
        }
    }
}
