/*
 * Base class for loggers: it holds the filter settings and the checks that subclasses run before
 * writing. Every Log method here is an empty virtual, so a subclass writes nothing for a level it
 * doesn't override. CheckLogCondition combines the type filter with the tag filter applied to
 * TagUse. IsLogLevelAllowed and IsLogObjectAllowed are separate checks that CheckLogCondition
 * doesn't call. With LogEnabled off, every check returns false.
 */
using UnityEngine;
using System;

namespace BattleLogic
{
    public abstract class ILogger
    {
        /// <summary>
        /// 日志类型过滤器,详细定义见LogType
        /// </summary>
        public LogType FilterLogType;
        /// <summary>
        /// 日志标记过滤器,
        /// system,common,network,res
        /// </summary>
        public LogTag FilterLogTag;
        /// <summary>
        /// 日志对象过滤器
        /// player,monster,pits
        /// </summary>
        public LogObject FilterLogObject;
        /// <summary>
        /// 日志等级过滤器
        /// </summary>
        public LogLevel FilterLogLevel;

        /// <summary>
        /// 日志标记设置,用于打印的时候区分类型,方便过滤
        /// </summary>
        public LogTag TagUse;
        /// <summary>
        /// 日志开关(关闭则屏蔽掉所有log,不决定tofile标记)
        /// </summary>
        public bool LogEnabled;
        /// <summary>
        /// 日志是否需要格式化: Format:以Format结尾的接口调用时是否对输出的字符串做格式化操作
        /// </summary>
        public bool bFormatLogString = true;

        /// <summary>
        /// LogEnabled starts true; the filter fields keep their default enum values until a caller
        /// sets them.
        /// </summary>
        public ILogger()
        {
            this.LogEnabled = true;
        }

        /// <summary>
        /// LogType.Log
        /// </summary>
        public virtual void LogDebug(string log)
        {

        }

        /// <summary>
        /// LogType.Warning
        /// </summary>
        public virtual void LogWarning(string log)
        {

        }

        /// <summary>
        /// LogType.Error
        /// </summary>
        public virtual void LogError(string log)
        {

        }

        /// <summary>
        /// LogType.Exception
        /// </summary>
        public virtual void LogException(string exception)
        {

        }

        /// <summary>
        /// The Format variants do nothing here; FileLogger's overrides format the string and send a
        /// format error to LogException.
        /// </summary>
        public virtual void LogDebugFormat(string format, params object[] args)
        {

        }

        public virtual void LogWarningFormat(string format, params object[] args)
        {

        }

        public virtual void LogErrorFormat(string format, params object[] args)
        {

        }

        /// <summary>
        /// Empty here; FileLogger and EditorLogger call it first in their overrides.
        /// </summary>
        public virtual void Shutdown()
        {

        }

        #region 检查log输出条件
        /// <summary>
        /// 根据日志类型，日志标记决定是否输出Log
        /// </summary>
        public bool CheckLogCondition(LogType logType)
        {
            // The tag tested is this logger's own TagUse, not a per-call tag. A non-matching
            // FilterLogTag therefore blocks every line, exceptions included.
            return IsLogTypeAllowed(logType) && IsLogTagAllowed(TagUse);
        }
        /// <summary>
        /// 检查log类型是否允许输出
        /// </summary>
        public bool IsLogTypeAllowed(LogType logType)
        {
            if (this.LogEnabled)
            {
                // Exceptions pass whenever logging is enabled, before any threshold is applied.
                if (logType == LogType.Exception)
                {
                    return true;
                }

                // A filter set to Exception blocks every other type, whatever their numeric order.
                if (this.FilterLogType == LogType.Exception)
                {
                    return false;
                }

                // A threshold on the enum's numeric values: a type passes when its value is no
                // higher than the filter's.
                return logType <= this.FilterLogType;
            }
            return false;
        }
        /// <summary>
        /// 检查log标记是否允许输出
        /// </summary>
        public bool IsLogTagAllowed(LogTag logTag)
        {
            if (this.LogEnabled)
            {
                // LogTag.all lets any tag through; every other filter passes only an exact match.
                if (this.FilterLogTag == LogTag.all)
                {
                    return true;
                }
                return this.FilterLogTag == logTag;
            }
            return false;
        }

        /// <summary>
        /// 检查日志等级是否允许输出
        /// </summary>
        public bool IsLogLevelAllowed(LogLevel logLevel)
        {
            if (this.LogEnabled)
            {
                // A plain threshold with no special cases: a level passes when its value is no
                // higher than FilterLogLevel.
                if (logLevel <= this.FilterLogLevel)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查日志对象是否允许输出
        /// </summary>
        public bool IsLogObjectAllowed(LogObject logObject)
        {
            bool AllowedToLog = false;
            if (this.LogEnabled)
            {
                // The filter names which objects pass; combined values such as PlayerMonster
                // accept either of their two parts. Non, and any value not listed here, leave the
                // result false.
                switch (this.FilterLogObject)
                {
                    case LogObject.Non:
                        AllowedToLog = false;
                        break;
                    case LogObject.Player:
                        if (logObject == LogObject.Player)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.Monster:
                        if (logObject == LogObject.Monster)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.PlayerMonster:
                        if (logObject == LogObject.Player || logObject == LogObject.Monster)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.Pits:
                        if (logObject == LogObject.Pits)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.PlayerPits:
                        if (logObject == LogObject.Player || logObject == LogObject.Pits)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.MonsterPits:
                        if (logObject == LogObject.Monster || logObject == LogObject.Pits)
                        {
                            AllowedToLog = true;
                        }
                        break;
                    case LogObject.All:
                        AllowedToLog = true;
                        break;
                }
            }
            return AllowedToLog;
        }
        #endregion 
    }
}
