/*
 * Serialises incoming protocol messages onto one background loop that updates the market data and
 * position caches and then republishes each message as events. Producers call InsertMessage, which
 * only enqueues. The loop started in the constructor first applies market data, then orders and
 * positions, and only then raises MessageArrived. GreeksUpdated and fake quotes are raised on the
 * caller's thread instead. The queue health check reads LatestIdleTime and QueueCount.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using NLog;
using OmmBase.BaseServices;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels.Models.Customized;

namespace OmmBase.Services
{
    /// <summary>
    ///     Bus主题消息负责更新Greek值,BBO,MQ;
    ///     提示:订阅各个Topic时订阅处理函数需要避免循环依赖
    /// </summary>
    public class OmmMessageBusService
    {
        private const byte MessageTypeMdsMsgTypeMarketQuote = (byte) OmmProtocol.MessageTypeEnum.MdsMsgTypeMarketQuote;
        private const byte MessageTypeMdsMsgTypeTopOfBook = (byte) OmmProtocol.MessageTypeEnum.MdsMsgTypeTopOfBook;
        private const byte OrderInfo = (byte) OmmProtocol.MessageTypeEnum.MsgOrderInfo; //托单更新
        private const byte ExecutionReport = (byte) OmmProtocol.MessageTypeEnum.ExecutionReport; //成交更新
        private const byte PortfolioPublish = (byte) OmmProtocol.MessageTypeEnum.PortfolioPublish; //头寸更新
        private const byte PositionPublish = (byte) OmmProtocol.MessageTypeEnum.PositionPublish; //头寸更新

        private readonly Task _backgroundQueueSender;
        private readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Unbounded queue shared between any producer calling InsertMessage and the single
        /// consumer loop.
        /// </summary>
        private readonly ConcurrentQueue<OmmProtocol> _messageQueue =
            new ConcurrentQueue<OmmProtocol>();


        public static readonly Lazy<OmmMessageBusService> Lazy =
            new Lazy<OmmMessageBusService>(() => new OmmMessageBusService());

        public OmmMessageBusService()
        {
            // Each construction starts its own consumer loop at once, so the bus drains from the
            // moment Instance is first read.
            _backgroundQueueSender = new Task(BackgroundMessageTask);
            _backgroundQueueSender.Start();
        }

        public bool Running => _backgroundQueueSender?.Status == TaskStatus.Running;
        public int QueueCount => _messageQueue.Count;

        public static OmmMessageBusService Instance => Lazy.Value;

        public static DateTime LatestIdleTime { get; set; }

        public event EventHandler<OmmProtocol> MessageArrived;
        public event EventHandler<GreeksUpdateArgs> GreeksUpdated;



        /// <summary>
        /// Empties the whole queue, then records the idle time and sleeps 50 ms before polling
        /// again. Caches are updated before MessageArrived fires, so its subscribers see state that
        /// already includes the message. Every handler runs on this thread, so a slow subscriber
        /// delays all later messages.
        /// </summary>
        private void BackgroundMessageTask()
        {
            System.Threading.Thread.CurrentThread.Name = "BackgroundMessageTask";

            while (true)
            {
                while (!_messageQueue.IsEmpty)
                {
                    _messageQueue.TryDequeue(out var item);
                    MarketDataCacheUpdate(item);
                    TradesAndOrdersUpdate(item);
                    MessageArrived?.Invoke(this, item);
                }

                // Stamped only after the queue is fully empty, so producers that keep it busy for
                // over 30 seconds trigger the health warning.
                LatestIdleTime = DateTime.Now;
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Routes order, trade, position and portfolio messages into the position cache, casting
        /// the body to the type that matches the code. Any other code returns false.
        /// </summary>
        private bool TradesAndOrdersUpdate(OmmProtocol result)
        {
            if (result.MessageType == OrderInfo)
            {
                RunningEnv.PositionAndAccountCache.Instance.AddOrUpdateOrderIntoCache((OmmProtocol.MsgOrderInfo) result.MessageBody);
                return true;
            }

            if (result.MessageType == ExecutionReport)
            {
                RunningEnv.PositionAndAccountCache.Instance.AddOrUpdateTradeIntoCache((OmmProtocol.ExecutionReport) result.MessageBody);
                return true;
            }

            if (result.MessageType == PositionPublish)
            {
                RunningEnv.PositionAndAccountCache.Instance.AddOrUpdatePositionIntoCache((OmmProtocol.PositionPublish) result.MessageBody);
                return true;
            }

            if (result.MessageType == PortfolioPublish)
            {
                RunningEnv.PositionAndAccountCache.Instance.AddOrUpdatePortfolioIntoCache((OmmProtocol.PortfolioPublish) result.MessageBody);
                return true;
            }

            return false;
        }

        public event EventHandler<MarketQuoteQ> QuoteArrived;
        public event EventHandler<TopOfBookQ> BboArrived;



        /// <summary>
        /// Handle when receiving a fake market data.
        /// </summary>
        /// <param name="item"></param>
        public void FakeMarketDataArrived(MarketQuoteQ item)
        {
            // The cache and QuoteArrived are fed directly on the caller's thread, bypassing the
            // queue.
            MarketDataCache.AddOrUpdate(item);
            QuoteArrived?.Invoke(this, item);
        }
        
        private bool MarketDataCacheUpdate(OmmProtocol result)
        {
            if (result.MessageType == MessageTypeMdsMsgTypeMarketQuote)
            {
                // when this FakeMarketEngine switch is open, market data is not received from gateway or plugin, it is mocking the server data by itself
                if (ClientSwitches.FakeMarketEngine)
                    return true;

                // Converts the wire quote into the MarketQuoteQ form that the cache and
                // QuoteArrived subscribers use.
                var body = PriceMultiplier.MdsMsgTypeMarketQuote2MarketQuoteDouble((OmmProtocol.MdsMsgTypeMarketQuote) result.MessageBody);
                MarketDataCache.AddOrUpdate(body);
                QuoteArrived?.Invoke(this, body);
                return true;
            }

            if (result.MessageType == MessageTypeMdsMsgTypeTopOfBook)
            {
                var body = PriceMultiplier.MdsMsgTypeTopOfBook2TopOfBookDouble((OmmProtocol.MdsMsgTypeTopOfBook) result.MessageBody);
                MarketDataCache.AddOrUpdate(body);
                BboArrived?.Invoke(this, body);
                return true;
            }

            return false;
        }

        public void InsertMessage(OmmProtocol ommProtocol)
        {
            _messageQueue.Enqueue(ommProtocol);
        }

        /// <summary>
        ///     发送消息-T是协议类型
        /// </summary>
        /// <param name="subItem"></param>
        public void Send<T>(Kaitai.KaitaiStruct subItem)
        {
            // Goes straight to the TCP comm service on the caller's thread, without passing
            // through the queue.
            OmmTcpCommService.Instance.Send<T>(subItem);
        }

        public void OnGreeksUpdate(PriceAndGreeks result, GreeksType greeksType)
        {
            GreeksUpdated?.Invoke(this, new GreeksUpdateArgs(result, greeksType));
        }
    }

    /// <summary>
    /// Event payload pairing the computed price and greeks with the kind of greeks update.
    /// </summary>
    public class GreeksUpdateArgs
    {
        public GreeksUpdateArgs(PriceAndGreeks priceAndGreeks, GreeksType greeksType)
        {
            PriceAndGreeks = priceAndGreeks;
            GreeksType = greeksType;
        }

        public PriceAndGreeks PriceAndGreeks { get; set; }
        public GreeksType GreeksType { get; set; }
    }
}
