// Stand-in for the maker's framework (Alnonex.Framework): logging on NLog.
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Alnonex.Framework.Utility
{
    /// <summary>
    /// 日志
    /// </summary>
    public interface ILogger
    {
        void Error(string message);
        void Error(Exception exception);
        void UpdateConfig(string userName);
    }

    /// <summary>
    /// 日志上下文
    /// </summary>
    public interface ILoggerContext
    {
        ILogger DefaultLogger { get; }
        ILogger Logger { get; }
        void UpdateConfig(string userName = null);
    }

    /// <summary>
    /// 写入 Logs/[用户/]名称.log 的 NLog 日志
    /// </summary>
    public class LogInstance : ILogger
    {
        private static readonly object _lock = new object();
        private readonly string _name;
        private readonly FileTarget _target;
        private readonly Logger _logger;

        public LogInstance(string name)
        {
            _name = name;
            _target = new FileTarget(name)
            {
                FileName = Path.Combine(AppContext.BaseDirectory, "Logs", name + ".log"),
                Layout = "${longdate} ${level:uppercase=true} ${message} ${exception:format=tostring}"
            };
            lock (_lock)
            {
                var config = LogManager.Configuration ?? new LoggingConfiguration();
                config.AddRule(LogLevel.Trace, LogLevel.Fatal, _target, name, true);
                LogManager.Configuration = config;
            }
            _logger = LogManager.GetLogger(name);
        }

        public void Error(string message)
        {
            _logger.Error(message);
        }

        public void Error(Exception exception)
        {
            _logger.Error(exception, exception.Message);
        }

        public void UpdateConfig(string userName)
        {
            _target.FileName = Path.Combine(AppContext.BaseDirectory, "Logs", userName, _name + ".log");
        }

        public static void ReconfigExistingLoggers()
        {
            LogManager.ReconfigExistingLoggers();
        }
    }
}
