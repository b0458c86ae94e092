/*
 * Static holders for log events meant for a UI: Push puts entries on a thread-safe queue, OnLogs
 * raises LogsAdded with a null sender, and ResetStatus clears both the warning and error flags.
 * LogsEnable holds logging switches per category, with raw and parsed TCP packets on and
 * market-data and reference-data logging off by default.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NLog;

namespace OmmBase.RunningEnv
{
    /// <summary>
    ///  UI 用的 Log 記錄 ( Appender )
    /// </summary>
    public static class LogCache
    {
        public static readonly ConcurrentQueue<LogEventInfo> Queue = new ConcurrentQueue<LogEventInfo>();
        public static List<LogEventInfo> Cache { get; } = new List<LogEventInfo>();
        public static bool IsWarnExist { get; set; } // 用來記錄現在是否有警告
        public static bool IsErrorExist { get; set; } // 用來記錄現在是否有錯誤

        public static event EventHandler<LogEventInfo> LogsAdded;
        public static void Push(LogEventInfo item)
        {
            Queue.Enqueue(item);
        }

        public static void ResetStatus()
        {
            IsWarnExist = false;
            IsErrorExist = false;
        }
        /// <summary>
        /// Internal, so only this assembly can raise LogsAdded; handlers run on the calling thread.
        /// </summary>
        internal static void OnLogs(LogEventInfo item)
        {
            LogsAdded?.Invoke(null, item);
        }
    }
    public static class LogsEnable
    {

        public static bool TcpRawPackets { get; set; } = true;
        public static bool TcpPackets { get; set; } = true;
        public static bool MarketDataQuote { get; set; } = false;
        public static bool MarketDataTopOfBook { get; set; } = false;
        public static bool RefDataContent { get; set; } = false;
    }
}
