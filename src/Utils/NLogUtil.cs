/*
 * Sets up NLog in code with three targets: debugger output, a size-archived file under the
 * application's logs folder, and a method-call target that feeds LogCache. ReconfigExistingLoggers
 * makes loggers created before this call pick up the new rules.
 */
using NLog;
using NLog.Config;
using NLog.Targets;
using OmmBase.RunningEnv;

namespace OmmBase.Utils
{
    public static class NLogUtil
    {
        public static void LogConfig()
        {
            var config = new LoggingConfiguration();

            var logConsoleTarget = new DebuggerTarget {Name = "logconsole"};
            var logFileTarget = new FileTarget("logfile");
            var methodCache = new MethodCallTarget("warnMethodCache",LogEventAction);

            config.AddTarget(logConsoleTarget);
            config.AddTarget(logFileTarget);
            config.AddTarget(methodCache);

            logConsoleTarget.Layout =
                NLog.Layouts.Layout.FromString("${longdate}|${level:uppercase=true}|${logger}|${message}${exception:format=tostring}");
            logFileTarget.FileName = NLog.Layouts.Layout.FromString("${basedir}\\logs\\debug.log");
            // Above 50,240,000 bytes the file is archived, with archives numbered by the
            // five-digit placeholder in the archive pattern.
            logFileTarget.ArchiveAboveSize = 50240000;
            logFileTarget.Layout =
                NLog.Layouts.Layout.FromString("${longdate}|${level:uppercase=true}|${logger}|${message}${exception:format=tostring}");
            logFileTarget.ArchiveFileName =
                NLog.Layouts.Layout.FromString("${basedir}\\logs\\archives\\{#####}.log");

            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Debug, logConsoleTarget));
            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Debug, logFileTarget));
            // The method target receives only Info and above, so Debug messages never reach
            // LogCache.
            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Info, methodCache));

            LogManager.Configuration = config;
            LogManager.ReconfigExistingLoggers();

            var logger = LogManager.GetCurrentClassLogger();
            logger.Info("NLog config finished!");
        }

        private static void LogEventAction(LogEventInfo logEvent, object[] parameters)
        {
            // Because its rule starts at Info, events here are Info, Warn, Error or Fatal. Warn
            // sets the warning flag, Error and Fatal set the error flag, and Info sets neither.
            // The flags are only ever set here, never cleared, and every event is pushed to
            // LogCache.
            if (logEvent.Level == LogLevel.Warn)
                LogCache.IsWarnExist = true;
            else if (logEvent.Level != LogLevel.Info)
                LogCache.IsErrorExist = true;

            LogCache.Push(logEvent);
        }
    }
}
