/*
 * Drives the library's TCP services against the OmmStubServer and against bare TcpListener
 * sockets. It covers session and trading-account logon, header-only framing, behaviour after a
 * connection closes, and the flow of quotes and of a filled order into the caches. Handlers on the
 * singleton services are attached inside each test and removed in finally blocks, so one test's
 * handlers do not count another's messages. Replies arrive through events rather than the awaited
 * call, so results are polled with StubServerFixture.WaitFor.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using OmmBase.BaseServices;
using OmmBase.RunningEnv;
using OmmBase.Services;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using Xunit;
using static OmmBase.OmmProtocol;

namespace OmmBase.Tests
{
    [Collection(StaticCollection.Name)]
    public class TcpTests
    {
        private readonly StubServerFixture _fixture;

        public TcpTests(StubServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task LoginConnectsTradingAndMarketData()
        {
            // A successful login must mark the session logged in and keep the group id 1 the
            // server answered. It must also store credentials and open the market data connection.
            Assert.True(await MyAccount.Instance.LoginAsync(StubServerFixture.Group, StubServerFixture.User, StubServerFixture.Password));

            Assert.Equal(1, OmmTcpCommService.Instance.IsLogined);
            Assert.Equal((short) 1, MyAccount.Instance.AccountLogonResponse.GroupId);
            Assert.False(string.IsNullOrEmpty(MyAccount.Instance.Credentials));
            Assert.True(OmmTcpMarketDataService.Instance.OmmTcp.IsConnect);
        }

        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            // Captures the LoginStatus raised by the failed login. The handler is detached in
            // finally because the service is a singleton shared with later tests.
            Models.LoginStatus status = null;
            void OnLogin(object sender, Models.LoginStatus e) => status = e;
            OmmTcpCommService.Instance.UserLogin += OnLogin;
            try
            {
                Assert.False(await MyAccount.Instance.LoginAsync(StubServerFixture.Group, StubServerFixture.User, "wrong"));
            }
            finally
            {
                OmmTcpCommService.Instance.UserLogin -= OnLogin;
            }

            Assert.False(status.isSuccess);
            // The status description is the enum member's name, and the same value is kept as
            // LastSessionStatus.
            Assert.Equal(nameof(SessionStatusEnum.InvalidUsernameOrPassword), status.description);
            Assert.Equal(SessionStatusEnum.InvalidUsernameOrPassword, OmmTcpCommService.Instance.LastSessionStatus);
        }

        [Fact]
        public async Task TradingAccountLogonIsAnswered()
        {
            await _fixture.LoginAsync();
            TradingAccountLogonResponse response = null;
            var responses = 0;
            void OnMessage(object sender, BaseServices.TcpRecvEventArgs e)
            {
                if (e.OmmProtocol.MessageBody is not TradingAccountLogonResponse answer) return;
                response = answer;
                responses++;
            }

            OmmTcpCommService.Instance.MessageArrived += OnMessage;
            try
            {
                // An empty password with the Simulator source is refused at once with
                // ArgumentException. The Ctp logon that follows is answered once.
                Assert.Throws<ArgumentException>(() => OmmTcpCommService.Instance.LoginTradingAccount("acc1", "", "b1", AcctIdSourceEnum.Simulator));
                OmmTcpCommService.Instance.LoginTradingAccount("acc1", "pw", "b1", AcctIdSourceEnum.Ctp);
                await StubServerFixture.WaitFor(() => responses == 1);

                // a dropped connection, once reconnected, logs the trading account on again
                OmmTcpCommService.Instance.OmmTcp.TcpClientCore.Close();
                // Closing the underlying client from this side counts as a dropped connection. The
                // second answer needs a reconnect first, hence the 30 second bound.
                await StubServerFixture.WaitFor(() => responses == 2, 30);

                // a new login, e.g. as another user, does not
                Assert.True(await MyAccount.Instance.LoginAsync(StubServerFixture.Group, StubServerFixture.User, StubServerFixture.Password));
                // A fixed three-second wait gives any replayed logon time to arrive; the count
                // must still be 2.
                await Task.Delay(3000);
                Assert.Equal(2, responses);
            }
            finally
            {
                OmmTcpCommService.Instance.MessageArrived -= OnMessage;
            }

            // The last answer echoes the account, broker and source that were sent and reports an
            // active session.
            Assert.Equal(("acc1", "b1", AcctIdSourceEnum.Ctp, SessionStatusEnum.SessionActive),
                (response.LocalAccount, response.BrokerId, response.AcctIdSource, response.SessionStatus));
        }

        [Fact]
        public async Task HeaderOnlyMessagesAreDelivered()
        {
            // Port 0 lets the system choose a free port, read back from LocalEndpoint for the
            // client to connect to.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var tcp = new OmmTcpService();
            var heartBeats = 0;
            tcp.MessageArrived += (_, e) => heartBeats += e.OmmProtocol.MessageTypeEnumValue == MessageTypeEnum.HeartBeat ? 1 : 0;
            try
            {
                tcp.Initialize(new ServerIpAndPort {IpAddress = "127.0.0.1", Port = ((IPEndPoint) listener.LocalEndpoint).Port});
                using var server = await listener.AcceptTcpClientAsync();
                var heartBeat = new OmmProtocol {StartOfMessage = 2, MessageLength = 32, MessageType = (byte) MessageTypeEnum.HeartBeat}.BuildBaseProtocolBytes();
                // Two 32-byte header-only heartbeats go out in one write. The reader must split
                // them by their MessageLength rather than by read boundaries and raise
                // MessageArrived for each.
                await server.GetStream().WriteAsync(heartBeat.Concat(heartBeat).ToArray());
                await StubServerFixture.WaitFor(() => heartBeats == 2, 5);
            }
            finally
            {
                // Runs even when an assertion fails, stopping the service and the listener.
                tcp.Disconnect(true);
                listener.Stop();
            }
        }

        [Fact]
        public async Task AConnectionClosedMidHeaderOrByDisconnectStaysClosed()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = new ServerIpAndPort {IpAddress = "127.0.0.1", Port = ((IPEndPoint) listener.LocalEndpoint).Port};
            var tcp = new OmmTcpService();
            var disconnected = false;
            tcp.Disconnected += (_, _) => disconnected = true;
            try
            {
                tcp.Initialize(address);
                using (var server = await listener.AcceptTcpClientAsync())
                {
                    var heartBeat = new OmmProtocol {StartOfMessage = 2, MessageLength = 32, MessageType = (byte) MessageTypeEnum.HeartBeat}.BuildBaseProtocolBytes();
                    // Only the first 10 of the 32 header bytes are sent before the server side is
                    // disposed. The client therefore sees the stream end mid-header and must raise
                    // Disconnected.
                    await server.GetStream().WriteAsync(heartBeat.AsMemory(0, 10));
                }
                await StubServerFixture.WaitFor(() => disconnected, 5);

                // the reconnecting worker, asleep at the Disconnect, does not connect again
                tcp.EnableAutoReconnect = true;
                tcp.Initialize(address);
                using var connected = await listener.AcceptTcpClientAsync();
                tcp.Disconnect();
                // Waits up to 12 seconds for another connection attempt. If Task.WhenAny returned
                // the accept task instead of the delay, the service would have reconnected after
                // Disconnect.
                var again = listener.AcceptTcpClientAsync();
                Assert.NotSame(again, await Task.WhenAny(again, Task.Delay(12000)));
            }
            finally
            {
                tcp.Disconnect(true);
                listener.Stop();
            }
        }

        [Fact]
        public async Task MarketDataReachesTheCaches()
        {
            // Turns the fake market engine off before logging in, as the quotes checked below are
            // the values the server sends.
            ClientSwitches.FakeMarketEngine = false;
            MarketQuoteQ arrived = null;
            // ??= keeps the first FUT3012 quote only; quotes for other products leave arrived
            // null.
            void OnQuote(object sender, MarketQuoteQ e) => arrived ??= e.ProductId == "FUT3012" ? e : null;
            OmmMessageBusService.Instance.QuoteArrived += OnQuote;
            try
            {
                await _fixture.LoginAsync();
                await StubServerFixture.WaitFor(() => arrived != null && MarketDataCache.GetBbo("FUT3012") != null);
            }
            finally
            {
                OmmMessageBusService.Instance.QuoteArrived -= OnQuote;
            }

            // The event, the stored quote and the BBO must all carry the server's FUT3012 values:
            // bid 3999, ask 4001, last 4000.
            Assert.Equal((3999.0, 4001.0, 20, 1500L), (arrived.Bid1, arrived.Ask1, arrived.BidSize1, arrived.Volume));
            Assert.Equal(4001.0, MarketDataCache.GetQuote("FUT3012").Ask1);
            var bbo = MarketDataCache.GetBbo("FUT3012");
            Assert.Equal((3999.0, 4001.0, 4000.0), (bbo.BidPx, bbo.AskPx, bbo.Last));
        }

        [Fact]
        public async Task FilledOrderReachesOrdersTradesPositionsAndPortfolios()
        {
            await _fixture.LoginAsync();
            var cache = PositionAndAccountCache.Instance;
            // A fresh client order id, eight hex digits of a new Guid, lets the handlers count
            // only this order's events among everything the shared caches report.
            var clOrdId = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int orders = 0, trades = 0, positions = 0, portfolios = 0;
            void OnOrder(object s, OrderUpdateEventArgs e) => orders += e.Item.clOrdId == clOrdId ? 1 : 0;
            void OnTrade(object s, ExecReportUpdateEventArgs e) => trades += e.Item.clOrdId == clOrdId ? 1 : 0;
            void OnPosition(object s, PositionUpdateEventArgs e) => positions += e.Item.portfolioId == 31 ? 1 : 0;
            void OnPortfolio(object s, PortfolioUpdateEventArgs e) => portfolios += e.Item.portfolioId == 31 ? 1 : 0;
            cache.OrderUpdated += OnOrder;
            cache.ExecReportUpdated += OnTrade;
            cache.PositionUpdated += OnPosition;
            cache.PortfolioUpdated += OnPortfolio;
            try
            {
                // Buys 2 at the server's current ask for the option. The ask is turned into the
                // integer wire price by multiplying by PRICE_MULTIPLIER and rounding, and the
                // order is expected to fill in full.
                var ask = _fixture.Server.Quotes["FUT3012-C-4000"].Ask1;
                OmmTcpCommService.Instance.Send<AddOrder>(new AddOrder
                {
                    SecurityId = "FUT3012-C-4000", Price = (long) Math.Round(ask * PriceMultiplier.PRICE_MULTIPLIER), OrderQty = 2, ClOrdId = clOrdId,
                    Side = SideEnum.Buy, OrdType = 2, AccountId = 1, FundId = 21, PortfolioId = 31
                });
                // Waits only for the position and portfolio events. The order and trade counts are
                // checked afterwards, when two of each must have arrived.
                await StubServerFixture.WaitFor(() => portfolios > 0 && positions > 0);
            }
            finally
            {
                cache.OrderUpdated -= OnOrder;
                cache.ExecReportUpdated -= OnTrade;
                cache.PositionUpdated -= OnPosition;
                cache.PortfolioUpdated -= OnPortfolio;
            }

            var order = cache.OrderCacheDict[clOrdId];
            Assert.Equal(((byte) OrdStatusEnum.Filled, 2, 0), (order.ordStatus, order.cumQty, order.leavesQty));
            Assert.Equal(2, orders);
            Assert.Equal(2, trades);
            Assert.Contains(cache.TradeCache, t => t.clOrdId == clOrdId && t.execType == (char) ExecTypeEnum.Trade && t.lastQty == 2);
            // Positions are keyed by fund id, portfolio id and product joined with underscores,
            // here 21, 31 and the option.
            Assert.Equal(2, cache.PositionCacheDict["21_31_FUT3012-C-4000"].longQty);
            Assert.Equal(21, cache.PortfolioCacheDict[31].fundId);

            // The same order and trade must also be returned by the REST order and trade queries.
            Assert.Contains(await RestfulDataUtil.QueryOrders(), o => o.clOrdId == clOrdId && o.cumQty == 2);
            Assert.Contains(await RestfulDataUtil.QueryTrades(), t => t.clOrdId == clOrdId && t.lastQty == 2);
        }
    }
}
