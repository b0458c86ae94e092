/*
 * Logs each message that the TCP comm service raises through MessageArrived, but only in debug
 * builds. MessageRawRegister is marked Conditional on DEBUG, so calls to it disappear from other
 * builds and the handler is never attached.
 */
using System;
using System.Diagnostics;
using NLog;
using OmmBase.BaseServices;

namespace OmmBase.Services.Business
{
    public class DebuggingRecv
    {
        private readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        private DebuggingRecv()
        {
        }

        [Conditional("DEBUG")]
        public void MessageRawRegister()
        {
            _log.Info("DEBUG MODE MESSAGE RECVING STARTED.");
            OmmTcpCommService.Instance.MessageArrived += InstanceOnMessageArrived;
        }

        private void InstanceOnMessageArrived(object sender, TcpRecvEventArgs e)
        {
            // The numeric message type is parsed into the enum through its string form, so the log
            // can show a readable name.
            if (Enum.TryParse<OmmProtocol.MessageTypeEnum>(e.OmmProtocol.MessageType.ToString(), out var eventCode))
            {
                _log.Debug("Got message: " + eventCode);
            }
            else
            {
                _log.Debug("Got unknown message: " + e.OmmProtocol.MessageType.ToString());
            }
        }

        private static readonly Lazy<DebuggingRecv> Lazy = new Lazy<DebuggingRecv>(() => new DebuggingRecv());
        public static DebuggingRecv Instance => Lazy.Value;
    }
}
