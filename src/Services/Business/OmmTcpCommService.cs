/*
 * Manages the single trading-server session. ConnectAsync stores a Logon and starts the
 * connection, and the Connected handler sends that Logon. FilterLogonMessage turns the
 * LogonResponse into IsLogined, which ConnectAsync polls for up to about 30 seconds before raising
 * UserLogin. Every received message, logon responses included, goes to the message bus and then to
 * MessageArrived. Auto-reconnect is switched on only after an accepted logon, and every connection
 * resends the stored logons.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Annotations;
using NLog;
using OmmBase.BaseServices;
using OmmBase.Models;
using OmmBase.RunningEnv;
using static OmmBase.OmmProtocol;
using KaitaiStruct = Kaitai.KaitaiStruct;

namespace OmmBase.Services.Business
{
    public class OmmTcpCommService
    {
        /// <summary>
        /// Number of one-second polls GetLogonResponseAsync makes, so about 30 seconds in all.
        /// </summary>
        private const int LoginTimeout = 30;
        /// <summary>
        /// Backs Instance; together with the private constructor it keeps one service per process.
        /// </summary>
        private static readonly Lazy<OmmTcpCommService> Lazy =
            new Lazy<OmmTcpCommService>(() => new OmmTcpCommService());
        /// <summary>
        /// OmmTcpOnConnected resends this on every connection, so a reconnect logs on again without
        /// a new ConnectAsync call.
        /// </summary>
        private OmmProtocol.Logon _lastLogon;
        private TradingAccountLogon _lastTradingAccountLogon;

        private readonly NLog.Logger _log = LogManager.GetCurrentClassLogger();

        private OmmTcpCommService()
        {
        }

        /// <summary>
        /// Login state: -1 while waiting or after a disconnect, 0 when the server rejected the
        /// logon, and 1 after an accepted logon.
        /// </summary>
        public int IsLogined { get; private set; }

        /// <summary>
        /// Session status from the last LogonResponse; ConnectAsync clears it to null.
        /// </summary>
        public SessionStatusEnum? LastSessionStatus { get; private set; }

        public static OmmTcpCommService Instance => Lazy.Value;

        public OmmTcpService OmmTcp { get; private set; }
        /// <summary>
        /// send connection logon
        /// </summary>
        public async ValueTask<bool> ConnectAsync(string groupname, string username, string password)
        {
            // Reset first, so state left from an earlier session cannot end the wait below.
            CleanLoginCache();
            // The TCP service and its handlers are created once; later calls reuse them, so
            // handlers are never attached twice.
            if (OmmTcp == null)
            {
                _log.Debug("Init OMM TCP ConnectAsync events...");

                OmmTcp = new OmmTcpService();
                OmmTcp.MessageArrived += FilterLogonMessage;
                OmmTcp.Connected += OmmTcpOnConnected;
                OmmTcp.Disconnected += OmmTcpOnDisconnected;
                OmmTcp.Reconnecting += OnReconnecting;
            }
            OmmTcp?.Disconnect(true);
            await Task.Delay(1000);
            var logon = new Logon
            {
                ExpectNextSeqNo = -1,
                GroupName = groupname,
                UserName = username,
                Password = password,
                NewPassword = ""
            };
            // Stored before Initialize so the Connected handler has it to send when the link comes
            // up.
            _lastLogon = logon;
            OmmTcp.Initialize(ServerAddrEnvs.TradingServerAddr);
            await GetLogonResponseAsync();
            // IsLogined decides the outcome: 1 is success, -1 means no response within the
            // timeout, and 0 means rejection, reported with the session status name as the
            // description.
            if (IsLogined == 1)
            {
                _log.Info("User has been logined.");
                OnUserLogin(new LoginStatus {isSuccess = true, description = string.Empty});
                return true;
            }
            if (IsLogined == -1)
            {
                OnUserLogin(new LoginStatus {isSuccess = false, description = string.Empty});
                return false;
            }
            _log.Info("User login failed.");
            // State 0 is set only after LastSessionStatus has been written from a LogonResponse.
            Debug.Assert(Instance.LastSessionStatus.HasValue);
            OnUserLogin(new LoginStatus
            {
                isSuccess = false,
                description = Enum.GetName(typeof
                    (SessionStatusEnum), Instance.LastSessionStatus)
            });
            return false;
        }
        private void CleanLoginCache()
        {
            LastSessionStatus = null;
            _lastLogon = null;
            _lastTradingAccountLogon = null;
            IsLogined = -1;
        }

        /// <summary>
        /// OmmTcp is null until ConnectAsync has run once, so calling this earlier throws.
        /// </summary>
        public void Send<T>([NotNull]  KaitaiStruct subItem)
        {
            OmmTcp.Send<T>(subItem);
        }

        /// <summary>
        /// Throws ArgumentException when the account, password or broker id is null or empty. The
        /// request is sent at once and also kept, so it is resent on every later connection.
        /// </summary>
        public TradingAccountLogon LoginTradingAccount(string localAccount, string password, string brokerId, AcctIdSourceEnum accountIdSource)
        {
            if (string.IsNullOrEmpty(localAccount) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(brokerId))
                throw new ArgumentException("Trading account info is empty!");
            var tradingAccountLogon = new TradingAccountLogon()
            {
                AcctIdSource = accountIdSource,
                BrokerId = brokerId,
                LocalAccount = localAccount,
                Password = password
            };
            Debug.Print("Sending tradingAccount username: " + tradingAccountLogon.LocalAccount);
            _lastTradingAccountLogon = tradingAccountLogon;
            Instance.Send<TradingAccountLogon>(tradingAccountLogon);
            return tradingAccountLogon;
        }
        private void OmmTcpOnDisconnected(object sender, EventArgs e)
        {
            // A disconnect puts the state back to waiting before listeners are told.
            IsLogined = -1;
            Disconnected?.Invoke(this,e);
        }

        private void OmmTcpOnConnected(object sender, EventArgs e)
        {
            // On each connection the session logon goes first, then the trading account logon.
            if (_lastLogon != null)
            {
                _log.Info("sending login request...");
                OmmTcp.Send<Logon>(_lastLogon);
            }
            if (_lastTradingAccountLogon != null)
            {
                _log.Info("sending trading account login request...");
                OmmTcp.Send<TradingAccountLogon>(_lastTradingAccountLogon);
            }
            Connected?.Invoke(this, e);
        }

        /// <summary>
        /// Checks after each one-second delay, up to LoginTimeout times; it returns true only for
        /// an accepted logon and false on rejection or timeout.
        /// </summary>
        private async ValueTask<bool> GetLogonResponseAsync()
        {
            var limitTimes = LoginTimeout;
            while (limitTimes-- > 0)
            {
                await Task.Delay(1000);
                if (IsLogined != -1) return IsLogined == 1;
            }
            return false;
        }

        private void FilterLogonMessage(object sender, TcpRecvEventArgs e)
        {
            if (e.OmmProtocol.MessageTypeEnumValue == MessageTypeEnum.LogonResponse)
            {
                var logonResp = (LogonResponse) e.OmmProtocol.MessageBody;
                _log.Debug("OmmTcpCommService got LogonResponse, session status: " +
                           Enum.GetName(typeof (SessionStatusEnum), logonResp.SessionStatus) + ")");
                LastSessionStatus = logonResp.SessionStatus;
                // A logon counts as accepted only with a non-empty token and an active session
                // status; credentials and ids are set before IsLogined becomes 1.
                if (!string.IsNullOrEmpty(logonResp.LoginToken) &&
                     logonResp.SessionStatus == SessionStatusEnum.SessionActive)
                {
                    _log.Info("LoginAsync success with token:*****");
                    MyAccount.Instance.SetCredentials(logonResp.LoginToken);
                    MyAccount.Instance.SetAccount(logonResp);
                    _log.Debug($"UserId:{logonResp.UserId}, GroupId:{logonResp.GroupId}");
                    OmmTcp.UserId = logonResp.UserId;
                    OmmTcp.GroupId = logonResp.GroupId;
                    IsLogined = 1;
                    LoginSuccessSteps();
                    _log.Info("Account connection established.");
                }
                else
                {
                    // Rejection sets state 0, which ends the wait in ConnectAsync, and drops the
                    // connection.
                    IsLogined = 0;
                    OmmTcp?.Disconnect(false);
                    _log.Info("LoginAsync failed with username:" + logonResp.UserName + ", session status: " +
                              Enum.GetName(typeof (SessionStatusEnum), logonResp.SessionStatus));
                }
            }
            // Runs for every message type, not only for logon responses.
            OmmMessageBusService.Instance.InsertMessage(e.OmmProtocol);
            MessageArrived?.Invoke(this, e);
        }
        private void LoginSuccessSteps()
        {
            // Auto-reconnect stays off until the first accepted logon.
            OmmTcp.EnableAutoReconnect = true;
        }
        public event EventHandler<TcpRecvEventArgs> MessageArrived;
        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<LoginStatus> UserLogin;
        public event EventHandler<EventArgs> Reconnecting;

        protected virtual void OnUserLogin(LoginStatus e)
        {
            UserLogin?.Invoke(this, e);
        }
        protected virtual void OnReconnecting(object obj, EventArgs eventArgs)
        {
            Reconnecting?.Invoke(this, eventArgs);
        }
    }
}
