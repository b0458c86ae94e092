/*
 * Runs the market data connection. On each connect it subscribes to top-of-book and market-quote
 * messages for all products, and every received message goes to the message bus and then to
 * MessageArrived. The TCP service is created once, from the constructor, and reused by
 * ConnectAsync. Auto-reconnect is switched on after the first connect, and the subscriptions are
 * sent again on every later connect.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using NLog;
using OmmBase.BaseServices;
using OmmBase.RunningEnv;
using static OmmBase.OmmProtocol;

namespace OmmBase.Services.Business
{
    public class OmmTcpMarketDataService
    {
        public static readonly Lazy<OmmTcpMarketDataService> Lazy =
            new Lazy<OmmTcpMarketDataService>(() => new OmmTcpMarketDataService());

        private readonly NLog.Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Public, so instances beyond the one held by Lazy can be built; each gets its own TCP
        /// service.
        /// </summary>
        public OmmTcpMarketDataService()
        {
            InitOmmTcp();
        }

        public static OmmTcpMarketDataService Instance => Lazy.Value;

        public OmmTcpService OmmTcp { get; private set; }
        public event EventHandler<TcpRecvEventArgs> MessageArrived;
        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Reconnecting;

        public event EventHandler<EventArgs> Disconnected;

        public void Send<T>(Kaitai.KaitaiStruct subItem)
        {
            OmmTcp.Send<T>(subItem);
        }

        /// <summary>
        /// Returns true as soon as Initialize is called; it does not wait for the link, and the
        /// subscriptions are sent later by OnConnected.
        /// </summary>
        public async ValueTask<bool> ConnectAsync()
        {

            _log.Debug("Diconnect TCP connection...");
            OmmTcp?.Disconnect(true);
            await Task.Delay(1000);
            InitOmmTcp();
            _log.Debug("Connecting to Market data server...");
            OmmTcp.Initialize(ServerAddrEnvs.MarketServerAddr);
            _log.Info("Market scription has been sent.");
            return true;
        }

        /// <summary>
        /// Creates the TCP service and hooks its events only while none exists, so repeated calls
        /// keep a single set of handlers.
        /// </summary>
        private void InitOmmTcp()
        {
            if (OmmTcp == null)
            {
                _log.Debug("Init OMM TCP ConnectAsync events...");

                OmmTcp = new OmmTcpService();
                OmmTcp.MessageArrived += OnMessageArrived;
                OmmTcp.Connected += OnConnected;
                OmmTcp.Disconnected += OnDisconnected;
                OmmTcp.Reconnecting += OnReconnecting;
            }
        }

        private void OnReconnecting(object sender, EventArgs e)
        {
            Reconnecting?.Invoke(this,e);
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            Disconnected?.Invoke(this,e);
        }

        /// <summary>
        /// Runs on every connect, reconnects included, so the subscriptions are restored each time;
        /// auto-reconnect is enabled only after Connected has been raised.
        /// </summary>
        private void OnConnected(object sender, EventArgs e)
        {
            var topOfBookSend = new MdSubscription
            {
                SubscribeType = SubscribeType.Subscribe,
                ProductId = "all",
                MdType = MessageTypeEnum.MdsMsgTypeTopOfBook
            };
            var marketDataSend = new MdSubscription
            {
                ProductId = "all",
                SubscribeType = SubscribeType.Subscribe,
                MdType = MessageTypeEnum.MdsMsgTypeMarketQuote
            };
            Send<MdSubscription>(topOfBookSend);


            Send<MdSubscription>(marketDataSend);

            Connected?.Invoke(this,e);
            _log.Info("MD connection established.");
            OmmTcp.EnableAutoReconnect = true;
        }

        /// <summary>
        /// The message bus gets each message before MessageArrived listeners do.
        /// </summary>
        private void OnMessageArrived(object sender, TcpRecvEventArgs e)
        {
            OmmMessageBusService.Instance.InsertMessage(e.OmmProtocol);
            MessageArrived?.Invoke(this, e);
        }
    }
}
