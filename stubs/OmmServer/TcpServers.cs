// Stand-ins for the OMM trading server and the market data server: the OMM protocol as OmmProtocol reads it,
// a 32-byte header, then each body's fields in the reader's order, padded to its OmmProtocolLength constant.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Kaitai;
using Newtonsoft.Json;
using OmmBase;
using OmmBase.Utils;
using OmmModels.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using static OmmBase.OmmProtocol;

namespace OmmServer
{
    public class Session
    {
        private readonly NetworkStream _stream;

        public Session(TcpClient client)
        {
            _stream = client.GetStream();
        }

        public StubUser User { get; set; }
        public bool Connected { get; private set; } = true;

        public byte[] Read()
        {
            var header = ReadExactly(32);
            var length = header[1] + (header[2] << 8);
            return header.Concat(ReadExactly(length - 32)).ToArray();
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[Math.Max(count, 0)];
            _stream.ReadExactly(buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>Sends one packet: the header, then the body that write puts down, padded to bodyLength.</summary>
        public void Send(MessageTypeEnum type, int bodyLength, Action<BinaryWriter> write)
        {
            using var ms = new MemoryStream();
            using (var writer = new BinaryWriter(ms)) write(writer);
            var body = ms.ToArray();
            Array.Resize(ref body, bodyLength);
            var header = new OmmProtocol
            {
                StartOfMessage = 2, MessageLength = (ushort) (32 + bodyLength), MessageType = (byte) type,
                GroupId = User?.groupId ?? 0, UserId = User?.userId ?? 0, SendingTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            }.BuildBaseProtocolBytes();
            try
            {
                lock (_stream) _stream.Write(header.Concat(body).ToArray());
            }
            catch (Exception)
            {
                Connected = false;
            }
        }

        public void Close()
        {
            Connected = false;
            _stream.Close();
        }
    }

    public abstract class TcpStubServer
    {
        private readonly TcpListener _listener;
        private readonly List<Session> _sessions = new List<Session>();
        private readonly string _name;

        protected TcpStubServer(string name, int port)
        {
            _name = name;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint) _listener.LocalEndpoint).Port;
            Task.Run(Accept);
        }

        public int Port { get; }

        public void Stop()
        {
            _listener.Stop();
            lock (_sessions) _sessions.ForEach(s => s.Close());
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var session = new Session(client);
                lock (_sessions) _sessions.Add(session);
                _ = Task.Run(() => Serve(session));
            }
        }

        private void Serve(Session session)
        {
            try
            {
                while (true)
                {
                    var bytes = session.Read();
                    var message = FromBytes(bytes);
                    var body = message.MessageBody is Logon logon ? $"group {logon.GroupName}, user {logon.UserName}" : JsonConvert.SerializeObject(message.MessageBody);
                    Console.WriteLine($"[{_name}] received {message.MessageTypeEnumValue}: {body}");
                    Handle(session, message, bytes);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
            {
                session.Close();
            }
        }

        protected abstract void Handle(Session session, OmmProtocol message, byte[] bytes);

        protected static void Str(BinaryWriter writer, string value, int length) => writer.Write(StringToBytes(value ?? "", length));

        protected static long Px(double price) => (long) Math.Round(price * PriceMultiplier.PRICE_MULTIPLIER_DOUBLE);
    }

    public class TradingServer : TcpStubServer
    {
        private readonly OmmStubServer _server;
        private int _sequence;
        private long _lastTime;

        public TradingServer(OmmStubServer server, int port) : base("trading", port)
        {
            _server = server;
        }

        // strictly increasing, so that each update is newer than the one before
        private long NextTime() => _lastTime = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), _lastTime + 1);

        protected override void Handle(Session session, OmmProtocol message, byte[] bytes)
        {
            lock (_server)
            {
                switch (message.MessageBody)
                {
                    case Logon logon:
                        session.User = _server.Users.FirstOrDefault(u => u.groupName == logon.GroupName && u.userName == logon.UserName && u.password == logon.Password);
                        session.Send(MessageTypeEnum.LogonResponse, OmmProtocolLength.LogonResponse, w =>
                        {
                            Str(w, logon.GroupName, 64);
                            Str(w, logon.UserName, 64);
                            w.Write((byte) (session.User == null ? SessionStatusEnum.InvalidUsernameOrPassword : SessionStatusEnum.SessionActive));
                            w.Write(session.User?.groupId ?? 0);
                            w.Write(session.User?.userId ?? 0);
                            Str(w, session.User == null ? "" : Guid.NewGuid().ToString("N"), 64);
                        });
                        break;
                    case TradingAccountLogon account when session.User != null:
                        session.Send(MessageTypeEnum.TradingAccountLogonResponse, OmmProtocolLength.TradingAccountLogonResponse, w =>
                        {
                            Str(w, account.LocalAccount, 20);
                            w.Write((byte) account.AcctIdSource);
                            Str(w, account.BrokerId, 8);
                            w.Write((byte) SessionStatusEnum.SessionActive);
                        });
                        break;
                    case AddOrder add when session.User != null:
                        AddOrder(session, add);
                        break;
                    case CancelOrder cancel when session.User != null:
                        var order = Orders(session).FirstOrDefault(o => o.orderId == cancel.OrderId || o.clOrdId == cancel.OrigClordId);
                        if (order == null || order.leavesQty == 0) break;
                        order.ordStatus = (byte) OrdStatusEnum.Canceled;
                        order.leavesQty = 0;
                        order.transactionTime = NextTime();
                        SendOrderInfo(session, order);
                        SendExecutionReport(session, Report(order, ExecTypeEnum.Cancelled));
                        break;
                }
            }
        }

        private List<NewSingleOrder> Orders(Session session) =>
            _server.Orders.TryGetValue(session.User.groupId, out var orders) ? orders : _server.Orders[session.User.groupId] = new List<NewSingleOrder>();

        private void AddOrder(Session session, AddOrder add)
        {
            var refData = _server.FindRefData(add.SecurityId);
            var order = new NewSingleOrder
            {
                tradeDate = refData?.tradeDate ?? 0, orderId = $"O{++_sequence}", clOrdId = add.ClOrdId, productId = add.SecurityId,
                productName = refData?.englishName, securityType = refData?.securityType, transactionTime = NextTime(), side = (byte) add.Side,
                ordType = add.OrdType, price = add.Price / PriceMultiplier.PRICE_MULTIPLIER_DOUBLE, priceLong = add.Price, orderQty = add.OrderQty,
                timeInForce = (byte) add.TimeInForce, positionEffect = (byte) add.PositionEffect, maxPriceLevel = add.MaxPriceLevels,
                ordStatus = (byte) OrdStatusEnum.New, leavesQty = add.OrderQty, userId = session.User.userId, accountId = (int) add.AccountId,
                fundId = (int) add.FundId, portfolioId = (int) add.PortfolioId, strategyId = (int) add.StrategyId,
                acctIdSource = (byte) add.AcctIdSource, brokerId = add.BrokerId
            };
            Orders(session).Add(order);
            SendOrderInfo(session, order);
            SendExecutionReport(session, Report(order, ExecTypeEnum.New));

            // a buy at or above the held ask, or a sell at or below the held bid, fills at once at that price
            if (!_server.Quotes.TryGetValue(add.SecurityId, out var quote)) return;
            var isBuy = add.Side == SideEnum.Buy;
            var fillPrice = isBuy ? quote.Ask1 : quote.Bid1;
            if (fillPrice <= 0 || (isBuy ? add.Price < Px(fillPrice) : add.Price > Px(fillPrice))) return;

            order.ordStatus = (byte) OrdStatusEnum.Filled;
            order.cumQty = order.orderQty;
            order.leavesQty = 0;
            order.avgPx = fillPrice;
            order.transactionTime = NextTime();
            var trade = Report(order, ExecTypeEnum.Trade);
            trade.lastPx = Px(fillPrice);
            trade.lastQty = order.orderQty;
            if (!_server.Trades.ContainsKey(session.User.groupId)) _server.Trades[session.User.groupId] = new List<ExecutionReport2>();
            _server.Trades[session.User.groupId].Add(trade);
            SendExecutionReport(session, trade);
            SendOrderInfo(session, order);
            Fill(session, order, fillPrice, refData);
        }

        private void Fill(Session session, NewSingleOrder order, double fillPrice, RefData refData)
        {
            if (!_server.PortfolioData.TryGetValue(session.User.groupId, out var portfolios))
                portfolios = _server.PortfolioData[session.User.groupId] = new Dictionary<int, Portfolio>();
            if (!portfolios.TryGetValue(order.portfolioId, out var portfolio))
                portfolio = portfolios[order.portfolioId] = new Portfolio
                {
                    portfolioId = order.portfolioId, portfolioName = _server.PortfolioName(order.portfolioId), groupId = session.User.groupId,
                    fundId = order.fundId, contractMultiplier = 1, positions = new Dictionary<string, Position>()
                };
            var position = new Position {fundId = order.fundId, portfolioId = order.portfolioId, securityId = order.productId};
            if (portfolio.positions.TryGetValue(PositionUtil.Key(position), out var held)) position = held;
            else portfolio.positions[PositionUtil.Key(position)] = position;
            position.groupId = session.User.groupId;
            position.securityName = refData?.englishName;
            position.maturityDate = refData?.maturityDate ?? 0;
            position.price = fillPrice;
            if (order.side == (byte) SideEnum.Buy)
            {
                position.longPosPrice = (position.longPosPrice * position.longQty + fillPrice * order.cumQty) / (position.longQty + order.cumQty);
                position.longQty += order.cumQty;
                position.longQtyToday += order.cumQty;
            }
            else
            {
                position.shortPosPrice = (position.shortPosPrice * position.shortQty + fillPrice * order.cumQty) / (position.shortQty + order.cumQty);
                position.shortQty += order.cumQty;
                position.shortQtyToday += order.cumQty;
            }

            session.Send(MessageTypeEnum.PositionPublish, OmmProtocolLength.PositionPublish, w =>
            {
                w.Write(position.portfolioId);
                Str(w, position.securityId, 32);
                w.Write(position.fundId);
                w.Write(position.maturityDate);
                w.Write(position.longQty);
                w.Write(position.shortQty);
                w.Write(position.longQtyToday);
                w.Write(position.shortQtyToday);
                foreach (var value in new[] {position.price, position.longPosPrice, position.shortPosPrice, 0, 0, 0, 0, 0, 0}) w.Write(Px(value));
                w.Write(0); // theta
                w.Write(0); // rho
            });
            session.Send(MessageTypeEnum.PortfolioPublish, OmmProtocolLength.PortfolioPublish, w =>
            {
                w.Write(portfolio.portfolioId);
                Str(w, portfolio.portfolioName, 64);
                w.Write(portfolio.fundId);
                Str(w, portfolio.hedgeContract, 32);
                w.Write((long) portfolio.contractMultiplier);
                for (var i = 0; i < 8; i++) w.Write(0L); // pnl and Greeks
            });
        }

        private ExecutionReport2 Report(NewSingleOrder order, ExecTypeEnum execType) => new ExecutionReport2
        {
            execId = $"E{++_sequence}", execType = (char) execType, orderId = order.orderId, clOrdId = order.clOrdId, securityId = order.productId,
            price = order.priceLong, orderQty = order.orderQty, side = order.side, ordType = order.ordType, accountId = order.accountId,
            fundId = order.fundId, portfolioId = order.portfolioId, strategyId = order.strategyId, timeInForce = order.timeInForce,
            positionEffect = order.positionEffect, maxPriceLevels = (byte) order.maxPriceLevel, ordStatus = order.ordStatus,
            leavesQty = order.leavesQty, cumQty = order.cumQty, transactTime = order.transactionTime, tradeDate = order.tradeDate,
            acctIdSource = order.acctIdSource, submittingBrokerId = order.brokerId
        };

        private static void SendExecutionReport(Session session, ExecutionReport2 report) =>
            session.Send(MessageTypeEnum.ExecutionReport, OmmProtocolLength.ExecuteReport, w =>
            {
                Str(w, report.execId, 64);
                w.Write((byte) report.execType);
                Str(w, report.orderId, 64);
                Str(w, report.securityId, 32);
                Str(w, report.micCode, 4);
                w.Write(report.price);
                w.Write(report.orderQty);
                Str(w, report.clOrdId, 64);
                w.Write(report.side);
                w.Write(report.ordType);
                w.Write(report.accountId);
                w.Write(report.fundId);
                w.Write(report.portfolioId);
                w.Write(report.strategyId);
                w.Write(report.timeInForce);
                w.Write(report.positionEffect);
                w.Write(report.maxPriceLevels);
                w.Write(report.ordStatus);
                w.Write(report.leavesQty);
                w.Write(report.cumQty);
                w.Write(report.lastPx);
                w.Write(report.lastQty);
                w.Write(report.transactTime);
                w.Write(report.tradeDate);
                w.Write(report.reasonCode);
                Str(w, report.reason, 64);
                w.Write(report.acctIdSource);
                Str(w, report.submittingBrokerId, 8);
                Str(w, report.contraBrokerId, 8);
                Str(w, report.localAccount, 20);
                Str(w, report.origClOrdId, 64);
                w.Write(report.orderOrQuote);
            });

        private void SendOrderInfo(Session session, NewSingleOrder order) =>
            session.Send(MessageTypeEnum.MsgOrderInfo, OmmProtocolLength.MsgOrderInfo, w =>
            {
                Str(w, order.orderId, 64);
                Str(w, order.clOrdId, 64);
                Str(w, order.productId, 32);
                Str(w, "", 4);
                w.Write(order.priceLong);
                w.Write(Px(order.avgPx));
                w.Write(order.orderQty);
                w.Write(order.side);
                w.Write(order.ordType);
                w.Write(order.accountId);
                w.Write(order.fundId);
                w.Write(order.portfolioId);
                w.Write(order.strategyId);
                w.Write(order.timeInForce);
                w.Write(order.positionEffect);
                w.Write((byte) order.maxPriceLevel);
                w.Write(order.ordStatus);
                w.Write(order.leavesQty);
                w.Write(order.cumQty);
                w.Write(NextTime()); // sending time
                w.Write(order.transactionTime);
                w.Write(order.acctIdSource);
                Str(w, order.origClOrdId, 64);
                w.Write((byte) 0); // is from quote
                w.Write((long) _sequence); // event id
                w.Write((byte) 0); // strategy type
                Str(w, "", 32); // local account
                Str(w, "", 36); // quote request id
                Str(w, order.brokerId, 8);
            });
    }

    public class MarketDataServer : TcpStubServer
    {
        private readonly OmmStubServer _server;

        public MarketDataServer(OmmStubServer server, int port) : base("market data", port)
        {
            _server = server;
        }

        protected override void Handle(Session session, OmmProtocol message, byte[] bytes)
        {
            if (message.MessageTypeEnumValue != MessageTypeEnum.MdSubscription) return;
            // the client's reader leaves MdSubscription bodies unread: read it here
            var subscription = new MdSubscription(new KaitaiStream(bytes[32..]));
            if (subscription.ProductId != "all" || subscription.SubscribeType != SubscribeType.Subscribe) return;
            if (subscription.MdType != MessageTypeEnum.MdsMsgTypeMarketQuote && subscription.MdType != MessageTypeEnum.MdsMsgTypeTopOfBook) return;
            Task.Run(() =>
            {
                // each held quote now, and again every second while the client stays connected
                while (session.Connected)
                {
                    foreach (var quote in _server.Quotes.Values)
                    {
                        if (subscription.MdType == MessageTypeEnum.MdsMsgTypeMarketQuote) SendQuote(session, quote);
                        else SendTopOfBook(session, quote);
                    }

                    Thread.Sleep(1000);
                }
            });
        }

        private static void SendQuote(Session session, MarketQuoteQ item)
        {
            var quote = PriceMultiplier.MarketQuoteDouble2MdsMsgTypeMarketQuote(item);
            session.Send(MessageTypeEnum.MdsMsgTypeMarketQuote, OmmProtocolLength.MdsMsgTypeMarketQuote, w =>
            {
                Str(w, quote.ProductId, 32);
                w.Write(quote.Date);
                w.Write(quote.Time);
                foreach (var (size, price) in new[] {(quote.BidSize1, quote.Bid1), (quote.BidSize2, quote.Bid2), (quote.BidSize3, quote.Bid3), (quote.BidSize4, quote.Bid4), (quote.BidSize5, quote.Bid5),
                             (quote.AskSize1, quote.Ask1), (quote.AskSize2, quote.Ask2), (quote.AskSize3, quote.Ask3), (quote.AskSize4, quote.Ask4), (quote.AskSize5, quote.Ask5)})
                {
                    w.Write(size);
                    w.Write(price);
                }

                foreach (var value in new[] {quote.Open, quote.High, quote.Low, quote.Last, quote.PrevClose}) w.Write(value);
                w.Write(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                w.Write(quote.Volume);
                w.Write(quote.OpenInterest);
                w.Write(quote.Amount);
                Str(w, quote.StatusDesc, 16);
            });
        }

        private static void SendTopOfBook(Session session, MarketQuoteQ quote) =>
            session.Send(MessageTypeEnum.MdsMsgTypeTopOfBook, OmmProtocolLength.MdsMsgTypeTopOfBook, w =>
            {
                Str(w, quote.ProductId, 32);
                w.Write(quote.Date);
                w.Write(quote.Time);
                w.Write(quote.BidSize1);
                w.Write(Px(quote.Bid1));
                w.Write(quote.AskSize1);
                w.Write(Px(quote.Ask1));
                foreach (var value in new[] {quote.Open, quote.High, quote.Low, quote.Last, quote.PrevClose, quote.PrevClose}) w.Write(Px(value));
                w.Write(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                w.Write(quote.OpenInterest);
                w.Write(quote.Volume);
                w.Write(quote.Amount);
                Str(w, quote.StatusDesc, 16);
                w.Write((byte) TradingStatusEnum.Trading);
            });
    }
}
