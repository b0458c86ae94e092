/*
 * Holds one shared store of orders, trades, portfolios and positions, keeping each kind in a bag
 * for enumeration and in one or more concurrent dictionaries for lookup by key. Wire messages
 * (MsgOrderInfo, ExecutionReport, PortfolioPublish, PositionPublish) are first converted into
 * local model objects, taking names from StaticData.LastRefDataDict and group ids from MyAccount,
 * and then merged through the AddOrUpdate methods. A known key has its stored object's fields
 * overwritten, for orders and trades only when the incoming timestamp is newer; an unknown key is
 * added to the bag and dictionaries. Each accepted add or update ends in an On* method that raises
 * the matching event, and GetMyOrder reads the order bag to summarise the best working bid and
 * offer for a product.
 */
using NLog;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using static OmmBase.OmmProtocol;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;


namespace OmmBase.RunningEnv
{
    public class PositionAndAccountCache
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode is thread-safe, so the factory runs once, on the first
        /// read of Instance, and all callers share that object; the private constructor keeps other
        /// code from making a second one.
        /// </summary>
        public static readonly Lazy<PositionAndAccountCache> Lazy =
            new Lazy<PositionAndAccountCache>(() => new PositionAndAccountCache());

        private readonly Logger _log = LogManager.GetCurrentClassLogger();

        private PositionAndAccountCache()
        {
        }

        /// <summary>
        /// Secondary order index keyed by orderId; only orders whose orderId is non-empty are put
        /// here, so orders still without one are found through OrderCacheDict by clOrdId.
        /// </summary>
        public ConcurrentDictionary<string, NewSingleOrder> OrderCacheDictByOrderId { get; set; } =
            new ConcurrentDictionary<string, NewSingleOrder>();

        /// <summary>
        /// Primary order index keyed by clOrdId; when an update matched by orderId arrives with a
        /// different clOrdId, the entry is moved to the new key in AddOrUpdateOrderIntoCache.
        /// </summary>
        public ConcurrentDictionary<string, NewSingleOrder> OrderCacheDict { get; set; } =
            new ConcurrentDictionary<string, NewSingleOrder>();

        /// <summary>
        /// Orders added as new by AddOrUpdateOrderIntoCache; GetMyOrder enumerates this bag rather
        /// than the dictionaries.
        /// </summary>
        public ConcurrentBag<NewSingleOrder> OrderCache { get; set; } = new ConcurrentBag<NewSingleOrder>();

        /// <summary>
        /// Trades keyed by execId; TradeCache holds the same objects for enumeration.
        /// </summary>
        public ConcurrentDictionary<string, ExecutionReport2> TradesCacheDict { get; set; } =
            new ConcurrentDictionary<string, ExecutionReport2>();

        public ConcurrentBag<ExecutionReport2> TradeCache { get; set; } = new ConcurrentBag<ExecutionReport2>();

        /// <summary>
        /// Portfolios keyed by portfolioId, alongside PortfolioCache for enumeration.
        /// </summary>
        public ConcurrentDictionary<int, Portfolio> PortfolioCacheDict { get; set; } =
            new ConcurrentDictionary<int, Portfolio>();

        public ConcurrentBag<Portfolio> PortfolioCache { get; set; } = new ConcurrentBag<Portfolio>();
        public ConcurrentBag<Position> PositionCache { get; set; } = new ConcurrentBag<Position>();

        /// <summary>
        /// Positions keyed by the string PositionUtil.Key builds from a Position; PositionCache
        /// holds the same objects for enumeration.
        /// </summary>
        public ConcurrentDictionary<string, Position> PositionCacheDict { get; set; } =
            new ConcurrentDictionary<string, Position>();

        public ConcurrentDictionary<int, List<string>> PortfolioToPositionsDict { get; set; } =
            new ConcurrentDictionary<int, List<string>>();

        public static PositionAndAccountCache Instance => Lazy.Value;

        /// <summary>
        /// Raised synchronously on the thread that called the AddOrUpdate method, through the On*
        /// methods below.
        /// </summary>
        public event EventHandler<PortfolioUpdateEventArgs> PortfolioUpdated;
        public event EventHandler<PositionUpdateEventArgs> PositionUpdated;
        public event EventHandler<OrderUpdateEventArgs> OrderUpdated;
        public event EventHandler<ExecReportUpdateEventArgs> ExecReportUpdated;


        #region ADD PortfolioCache

        /// <summary>
        /// Entry point for wire execution reports: converts to ExecutionReport2, then merges
        /// through the overload keyed by execId.
        /// </summary>
        public void AddOrUpdateTradeIntoCache(ExecutionReport item)
        {
            ExecutionReport2 transItem = ConvertToLocal(item);
            AddOrUpdateTradeIntoCache(transItem);
        }

        public void AddOrUpdateOrderIntoCache(MsgOrderInfo item)
        {
            NewSingleOrder transItem = ConvertToLocal(item);
            AddOrUpdateOrderIntoCache(transItem);
        }

        /// <summary>
        /// Field-by-field copy from the wire report; enum-typed fields are cast to byte, and
        /// ExecType to char, to fit the local model. Fields of ExecutionReport2 not set here, such
        /// as portfolioId, strategyId, micCode, strategyType and quoteReqId, keep their defaults,
        /// and the merge copies those defaults over an existing trade's values.
        /// </summary>
        private ExecutionReport2 ConvertToLocal(ExecutionReport item)
        {
            ExecutionReport2 er2 = new ExecutionReport2();
            er2.execId = item.ExecId;
            er2.origClOrdId = item.OrigClordId;
            er2.clOrdId = item.ClOrdId;
            er2.submittingBrokerId = item.SubmittingBrokerId;
            er2.securityId = item.SecurityId;
            er2.transactTime = item.TransactTime;
            er2.side = (byte)item.Side;

            er2.orderId = item.OrderId;
            er2.ordType = item.OrdType;
            er2.price = item.Price;
            er2.orderQty = item.OrderQty;
            er2.timeInForce = (byte)item.TimeInForce;
            er2.positionEffect = (byte)item.PositionEffect;
            er2.maxPriceLevels = item.MaxPriceLevels;
            er2.ordStatus = (byte)item.OrdStatus;
            er2.execType = (char)item.ExecType;
            er2.cumQty = item.CumQty;
            er2.leavesQty = item.LeavesQty;
            er2.contraBrokerId = item.ContraBrokerId;
            er2.lastQty = item.LastQty;
            er2.lastPx = item.LastPx;
            er2.accountId = item.AccountId;
            er2.fundId = item.FundId;
            er2.tradeDate = item.TradeDate;
            er2.reasonCode = item.ReasonCode;
            er2.reason = item.Reason;
            er2.acctIdSource = (byte)item.AcctIdSource;
            er2.localAccount = item.LocalAccount;
            er2.orderOrQuote = (byte)item.OrderOrQuote;
            return er2;
        }


        /// <summary>
        /// Builds a local order from a wire order. The price arrives as a scaled integer, so it is
        /// kept raw in priceLong and divided by PriceMultiplier.PRICE_MULTIPLIER_DOUBLE for price;
        /// for example, a raw price equal to 5 times the multiplier becomes 5.0.
        /// </summary>
        private NewSingleOrder ConvertToLocal(MsgOrderInfo item)
        {
            NewSingleOrder tempItem = new NewSingleOrder();

            // tradeDate and userId have no source in MsgOrderInfo and are set to -123; text is
            // likewise fixed to NO MAPPING below.
            tempItem.tradeDate = -123;
            tempItem.orderId = item.OrderId;
            tempItem.clOrdId = item.ClOrdId;
            tempItem.productId = item.SecurityId;
            // Product name and security type come from reference data by SecurityId; when that
            // entry is not loaded, the order is still cached with NO MAPPING in both.
            if (StaticData.LastRefDataDict.ContainsKey(item.SecurityId))
            {
                tempItem.productName = StaticData.LastRefDataDict[item.SecurityId].englishName;
                tempItem.securityType = StaticData.LastRefDataDict[item.SecurityId].securityType;
            }
            else
            {
                tempItem.productName = "NO MAPPING";
                tempItem.securityType = "NO MAPPING";
            }

            tempItem.transactionTime = item.TransactTime;
            tempItem.side = item.Side;
            tempItem.origClOrdId = item.OrigClOrdId;
            tempItem.ordType = item.OrdType;
            tempItem.price = item.Price / PriceMultiplier.PRICE_MULTIPLIER_DOUBLE;
            tempItem.priceLong = item.Price;
            tempItem.orderQty = item.OrderQty;
            tempItem.timeInForce = item.TimeInForce;
            tempItem.positionEffect = item.PositionEffect;
            tempItem.maxPriceLevel = item.MaxPriceLevels;

            tempItem.text = "NO MAPPING";
            tempItem.ordStatus = item.OrdStatus;
            tempItem.cumQty = item.CumQty;
            tempItem.leavesQty = item.LeavesQty;
            tempItem.avgPx = item.AvgPx;
            tempItem.userId = -123;
            tempItem.accountId = item.AccountId;
            tempItem.fundId = item.FundId;
            tempItem.portfolioId = item.PortfolioId;
            tempItem.strategyId = item.StrategyId;
            tempItem.acctIdSource = item.AcctIdSource;

            return tempItem;
        }

        /// <summary>
        /// Merges an order, first looking it up by orderId and then by clOrdId, so an order whose
        /// clOrdId changed still matches through its orderId. A match is updated only when the
        /// incoming transactionTime is strictly newer; equal or older copies are logged and
        /// dropped. brokerId is copied on update, but the MsgOrderInfo conversion does not set it.
        /// </summary>
        public void AddOrUpdateOrderIntoCache(NewSingleOrder item)
        {
            _log.Debug("Adding Order id: " + item.clOrdId);
            NewSingleOrder oldItem;

            // The short-circuit order matters: when orderId is empty or unknown, the clOrdId
            // lookup runs and overwrites oldItem, and when the orderId lookup succeeds, the
            // clOrdId lookup is skipped.
            if ((!string.IsNullOrEmpty(item.orderId) && OrderCacheDictByOrderId.TryGetValue(item.orderId, out oldItem)) ||
                OrderCacheDict.TryGetValue(item.clOrdId, out oldItem)
                )
                // speacial handle:
                // if exists for order id, but item.clOrdId changed, then must remove old item then re-createted.
            {
                // Rekeys the clOrdId index before the time check, so the rekey happens even when
                // the update itself is then ignored. Example: a cached order has orderId A1 and
                // clOrdId C1; an incoming A1 with C2 removes key C1 and maps C2 to the cached
                // object.
                if (oldItem.clOrdId != item.clOrdId)
                {
                    _log.Debug("clOrdId changed from " + oldItem.clOrdId + " to " + item.clOrdId + " in order " + item.orderId);
                    OrderCacheDict.TryRemove(oldItem.clOrdId, out _);
                    OrderCacheDict.AddOrUpdate(item.clOrdId, oldItem, (_, __) => oldItem);
                }

                // Strict comparison: an incoming copy with the same transactionTime as the cached
                // one is treated as stale.
                if (oldItem.transactionTime < item.transactionTime)
                {
                    oldItem.tradeDate = item.tradeDate;
                    oldItem.orderId = item.orderId;
                    oldItem.clOrdId = item.clOrdId;
                    oldItem.productId = item.productId;
                    oldItem.productName = item.productName;
                    oldItem.securityType = item.securityType;
                    oldItem.transactionTime = item.transactionTime;
                    oldItem.side = item.side;
                    oldItem.origClOrdId = item.origClOrdId;
                    oldItem.ordType = item.ordType;
                    oldItem.price = item.price;
                    oldItem.priceLong = item.priceLong;
                    oldItem.orderQty = item.orderQty;
                    oldItem.timeInForce = item.timeInForce;
                    oldItem.positionEffect = item.positionEffect;
                    oldItem.maxPriceLevel = item.maxPriceLevel;
                    oldItem.text = item.text;
                    oldItem.ordStatus = item.ordStatus;
                    oldItem.cumQty = item.cumQty;
                    oldItem.leavesQty = item.leavesQty;
                    oldItem.avgPx = item.avgPx;
                    oldItem.userId = item.userId;
                    oldItem.accountId = item.accountId;
                    oldItem.fundId = item.fundId;
                    oldItem.portfolioId = item.portfolioId;
                    oldItem.strategyId = item.strategyId;
                    oldItem.acctIdSource = item.acctIdSource;
                    oldItem.brokerId = item.brokerId;

                    // handle order cache by order id only
                    if (oldItem.orderId != null && !(string.IsNullOrEmpty(oldItem.orderId)) &&
                        !OrderCacheDictByOrderId.ContainsKey(oldItem.orderId))
                        OrderCacheDictByOrderId.TryAdd(oldItem.orderId, oldItem);

                    OnOrderUpdate(oldItem, PositionAndAccountEventDataMethod.Update);
                }
                else
                {
                    _log.Warn(
                        $"Order record old item ignored:{item.clOrdId} new incoming:{item.transactionTime} old:{oldItem.transactionTime}");
                }
            }
            else
            {
                // Neither index matched this order's keys in the lookup above, so both TryAdd
                // calls normally succeed.
                OrderCache.Add(item);
                OrderCacheDict.TryAdd(item.clOrdId, item);
                // handle order cache by order id only
                if (item.orderId != null && !(string.IsNullOrEmpty(item.orderId)))
                    OrderCacheDictByOrderId.TryAdd(item.orderId, item);
                // New orders are also reported as Update; trades, portfolios and positions report
                // new entries as New.
                OnOrderUpdate(item, PositionAndAccountEventDataMethod.Update);
            }
        }

        /// <summary>
        /// Merges a trade keyed by execId. A known execId is overwritten field by field only when
        /// the incoming transactTime is strictly later, and then ExecReportUpdated fires with
        /// Update; an unknown execId is added with New.
        /// </summary>
        public void AddOrUpdateTradeIntoCache(ExecutionReport2 item)
        {
            _log.Debug("Adding Trade id: " + item.execId);
            if (TradesCacheDict.ContainsKey(item.execId))
            {
                var oldItem = TradesCacheDict[item.execId];
                // Example: with a cached transactTime of 100, an incoming 100 or 90 is logged at
                // Info and discarded, while an incoming 101 overwrites.
                if (oldItem.transactTime >= item.transactTime)
                {
                    _log.Info(
                        $"Trade record old item ignored:{item.execId} new incoming:{item.transactTime} old:{oldItem.transactTime}");
                    return;
                }

                oldItem.execType = item.execType;
                oldItem.orderId = item.orderId;
                oldItem.securityId = item.securityId;
                oldItem.micCode = item.micCode;
                oldItem.price = item.price;
                oldItem.orderQty = item.orderQty;
                oldItem.clOrdId = item.clOrdId;
                oldItem.side = item.side;
                oldItem.ordType = item.ordType;
                oldItem.accountId = item.accountId;
                oldItem.fundId = item.fundId;
                oldItem.portfolioId = item.portfolioId;
                oldItem.strategyId = item.strategyId;
                oldItem.timeInForce = item.timeInForce;
                oldItem.positionEffect = item.positionEffect;
                oldItem.maxPriceLevels = item.maxPriceLevels;
                oldItem.ordStatus = item.ordStatus;
                oldItem.leavesQty = item.leavesQty;
                oldItem.cumQty = item.cumQty;
                oldItem.lastPx = item.lastPx;
                oldItem.lastQty = item.lastQty;
                oldItem.transactTime = item.transactTime;
                oldItem.tradeDate = item.tradeDate;
                oldItem.reasonCode = item.reasonCode;
                oldItem.reason = item.reason;
                oldItem.acctIdSource = item.acctIdSource;
                oldItem.submittingBrokerId = item.submittingBrokerId;
                oldItem.contraBrokerId = item.contraBrokerId;
                oldItem.localAccount = item.localAccount;
                oldItem.origClOrdId = item.origClOrdId;
                oldItem.orderOrQuote = item.orderOrQuote;
                oldItem.strategyType = item.strategyType;
                oldItem.quoteReqId = item.quoteReqId;

                OnExecReportUpdate(oldItem, PositionAndAccountEventDataMethod.Update);
            }
            else
            {
                TradeCache.Add(item);
                TradesCacheDict.TryAdd(item.execId, item);
                OnExecReportUpdate(item, PositionAndAccountEventDataMethod.New);
            }
        }

        /// <summary>
        /// Merges a portfolio keyed by portfolioId with no timestamp check, so the last call wins.
        /// Positions nested in the portfolio are merged first, so their PositionUpdated events fire
        /// before this portfolio's PortfolioUpdated event.
        /// </summary>
        public void AddOrUpdatePortfolioIntoCache(Portfolio item)
        {
            _log.Debug($"Adding Portfolio id: {item.portfolioId}");
            if (item.positions != null && item.positions.Count > 0)
            {
                _log.Debug("portfolio object including the posotions, adding now...");
                foreach (KeyValuePair<string, Position> t in item.positions)
                {
                    AddOrUpdatePositionIntoCache(t.Value);
                }
            }

            // Only the listed summary fields are overwritten; the stored portfolio's positions
            // member is left as it was.
            if (PortfolioCacheDict.ContainsKey(item.portfolioId))
            {
                var oldItem = PortfolioCacheDict[item.portfolioId];
                oldItem.portfolioName = item.portfolioName;
                oldItem.groupId = item.groupId;
                oldItem.fundId = item.fundId;
                oldItem.hedgeContract = item.hedgeContract;
                oldItem.contractMultiplier = item.contractMultiplier;
                oldItem.totalCostBought = item.totalCostBought;
                oldItem.totalCostSold = item.totalCostSold;
                oldItem.cashDividend = item.cashDividend;
                oldItem.realizedPnl = item.realizedPnl;
                oldItem.unrealizedPnl = item.unrealizedPnl;
                oldItem.unrealizedPnlMtt = item.unrealizedPnlMtt;
                oldItem.delta = item.delta;
                oldItem.gamma = item.gamma;
                oldItem.vega = item.vega;
                oldItem.theta = item.theta;
                oldItem.rho = item.rho;

                OnPortfolioUpdate(oldItem, PositionAndAccountEventDataMethod.Update);
            }
            else
            {
                PortfolioCache.Add(item);
                PortfolioCacheDict.TryAdd(item.portfolioId, item);
                OnPortfolioUpdate(item, PositionAndAccountEventDataMethod.New);
            }
        }

        /// <summary>
        /// Entry point for published portfolios: converts to Portfolio, then merges through the
        /// Portfolio overload.
        /// </summary>
        public void AddOrUpdatePortfolioIntoCache(PortfolioPublish item)
        {
            var transItem = ConvertToLocal(item);
            AddOrUpdatePortfolioIntoCache(transItem);
        }

        private Portfolio ConvertToLocal(PortfolioPublish item)
        {
            Portfolio tempItem = new Portfolio();
            tempItem.portfolioId = item.PortfolioId;
            tempItem.portfolioName = item.PortfolioName;
            // Group id comes from the current logon response, not from the message, so
            // MyAccount.Instance.AccountLogonResponse must be set before any portfolio or position
            // publish is converted.
            tempItem.groupId = MyAccount.Instance.AccountLogonResponse.GroupId;
            tempItem.fundId = item.FundId;
            tempItem.hedgeContract = item.HedgeContract;
            tempItem.contractMultiplier = item.ContractMultiplier;
            // PortfolioPublish has no cost or dividend fields; these are set to -123, and the
            // update path copies that value over any stored values.
            tempItem.totalCostBought = -123;
            tempItem.totalCostSold = -123;
            tempItem.cashDividend = -123;
            tempItem.realizedPnl = item.RealizedPnl;
            tempItem.unrealizedPnl = item.UnrealizedPnl;
            tempItem.unrealizedPnlMtt = item.UnrealizedPnlMtt;
            tempItem.delta = item.Delta;
            tempItem.gamma = item.Gamma;
            tempItem.vega = item.Vega;
            tempItem.theta = item.Theta;
            tempItem.rho = item.Rho;
            return tempItem;
        }

        public void AddOrUpdatePositionIntoCache(PositionPublish item)
        {
            var transItem = ConvertToLocal(item);
            AddOrUpdatePositionIntoCache(transItem);
        }

        /// <summary>
        /// Builds a local position from a published one. Group id and security name follow the same
        /// rules as the portfolio and order conversions, and fields with no source are set to -123.
        /// </summary>
        private Position ConvertToLocal(PositionPublish item)
        {
            Position tempItem = new Position();
            tempItem.positionId = -123; // must be -123 to indicate no mapping, since positionId must be positive number
            tempItem.groupId = MyAccount.Instance.AccountLogonResponse.GroupId;

            tempItem.fundId = item.FundId;
            tempItem.portfolioId = item.PortfolioId;
            tempItem.securityId = item.SecurityId;
            // Security name comes from reference data by SecurityId, or is NO MAPPING when that
            // entry is not loaded.
            if (StaticData.LastRefDataDict.ContainsKey(item.SecurityId))
                tempItem.securityName = StaticData.LastRefDataDict[item.SecurityId].englishName;
            else
                tempItem.securityName = "NO MAPPING";
            tempItem.maturityDate = item.MaturityDate;
            tempItem.longQty = item.LongQty;
            tempItem.shortQty = item.ShortQty;
            tempItem.longQtyToday = item.LongQtyToday;
            tempItem.shortQtyToday = item.ShortQtyToday;

            tempItem.totalCostBought = -123;
            tempItem.totalCostSold = -123;

            tempItem.price = item.Price;
            tempItem.longPosPrice = item.LongPosPrice;
            tempItem.shortPosPrice = item.ShortPosPrice;
            tempItem.marginPrice = -123;
            tempItem.unrealizedPnl = item.UnrealizedPnl;
            tempItem.unrealizedPnlMtt = item.UnrealizedPnlMtt;
            tempItem.realizedPnl = item.RealizedPnl;
            tempItem.marginUsed = -123;
            tempItem.delta = item.Delta;
            tempItem.gamma = item.Gamma;
            tempItem.vega = item.Vega;
            tempItem.theta = item.Theta;
            tempItem.rho = item.Rho;
            return tempItem;
        }


        /// <summary>
        /// Merges a position under the key PositionUtil.Key returns. A stored position has every
        /// listed field overwritten without a timestamp check; otherwise the position is added to
        /// the bag and dictionary. It is private, so positions enter only from a PositionPublish or
        /// nested in a Portfolio.
        /// </summary>
        private void AddOrUpdatePositionIntoCache(Position item)
        {
            // For positions converted from PositionPublish this logs -123, since the conversion
            // fixes positionId to that value.
            _log.Debug(string.Format("Adding Position id: {0}", item.positionId));
            string uid = PositionUtil.Key(item);
            if (PositionCacheDict.ContainsKey(uid))
            {
                var oldItem = PositionCacheDict[uid];

                oldItem.positionId = item.positionId;
                oldItem.groupId = item.groupId;
                oldItem.fundId = item.fundId;
                oldItem.portfolioId = item.portfolioId;
                oldItem.securityId = item.securityId;
                oldItem.securityName = item.securityName;
                oldItem.maturityDate = item.maturityDate;
                oldItem.longQty = item.longQty;
                oldItem.shortQty = item.shortQty;
                oldItem.longQtyToday = item.longQtyToday;
                oldItem.shortQtyToday = item.shortQtyToday;

                oldItem.totalCostBought = item.totalCostBought;
                oldItem.totalCostSold = item.totalCostSold;

                oldItem.price = item.price;
                oldItem.longPosPrice = item.longPosPrice;
                oldItem.shortPosPrice = item.shortPosPrice;
                oldItem.marginPrice = item.marginPrice;
                oldItem.unrealizedPnl = item.unrealizedPnl;
                oldItem.unrealizedPnlMtt = item.unrealizedPnlMtt;
                oldItem.realizedPnl = item.realizedPnl;
                oldItem.marginUsed = item.marginUsed;
                oldItem.delta = item.delta;
                oldItem.gamma = item.gamma;
                oldItem.vega = item.vega;
                oldItem.theta = item.theta;
                oldItem.rho = item.rho;

                OnPositionUpdate(oldItem, PositionAndAccountEventDataMethod.Update);
            }
            else
            {
                PositionCache.Add(item);
                PositionCacheDict.TryAdd(uid, item);
                OnPositionUpdate(item, PositionAndAccountEventDataMethod.New);
            }
        }

        #endregion

        #region OnEvent

        /// <summary>
        /// Each On* method wraps the item and DataMethod in the matching event args and raises the
        /// event with this cache as sender; with no subscribers, the null-conditional call does
        /// nothing. They are public, so other code can re-raise an event for an object already
        /// cached.
        /// </summary>
        public void OnPositionUpdate(Position item, PositionAndAccountEventDataMethod dataMethod)
        {
            PositionUpdated?.Invoke(this,
                new PositionUpdateEventArgs
                {
                    DataMethod = dataMethod,
                    Item = item
                });
        }

        public void OnPortfolioUpdate(Portfolio item, PositionAndAccountEventDataMethod dataMethod)
        {
            PortfolioUpdated?.Invoke(this,
                new PortfolioUpdateEventArgs
                {
                    DataMethod = dataMethod,
                    Item = item
                });
        }

        public void OnOrderUpdate(NewSingleOrder item, PositionAndAccountEventDataMethod dataMethod)
        {
            OrderUpdated?.Invoke(this,
                new OrderUpdateEventArgs
                {
                    DataMethod = dataMethod,
                    Item = item
                });
        }

        public void OnExecReportUpdate(ExecutionReport2 item, PositionAndAccountEventDataMethod dataMethod)
        {
            ExecReportUpdated?.Invoke(this,
                new ExecReportUpdateEventArgs
                {
                    DataMethod = dataMethod,
                    Item = item
                });
        }

        #endregion

        #region GetMyOrders

        /// <summary>
        /// Summarises working orders on one product. The best bid is the highest buy price and the
        /// best offer the lowest sell price, each with the summed leavesQty and the orderIds of all
        /// orders at that exact price. A side with no qualifying orders, or whose best-price orders
        /// sum to zero leavesQty, is returned with price, size and order list null.
        /// </summary>
        public MyOrder GetMyOrder(string productId)
        {
            var output = new MyOrder
            {
                ProductId = productId
            };

            // Only New and PartialFill orders count; other statuses are skipped. If none remain,
            // the result has only ProductId set.
            var myOrders = OrderCache.Where(c => c.productId == productId &&
                                                 (c.ordStatus == (byte) OrderStatus.New ||
                                                  c.ordStatus == (byte) OrderStatus.PartialFill)).ToList();
            if (myOrders.Count == 0)
            {
                return output;
            }

            List<NewSingleOrder> bids = myOrders.Where(c => c.side == (byte) OrderSide.Buy).ToList();
            if (bids.Any())
            {
                double maxBuyPrice = bids.Max(c => c.price);
                output.MyBidPrice = maxBuyPrice;
                output.MyBidSize = 0;
                output.MyBidOrders = new List<string>();
                // Example: buys at 10.0 (leavesQty 3), 10.0 (leavesQty 2) and 9.5 (leavesQty 7)
                // give MyBidPrice 10.0, MyBidSize 5 and the two orderIds at 10.0. Exact double
                // equality works because maxBuyPrice is one of the same stored values.
                var samePriceMyBidOrders = bids.Where(c => c.price == maxBuyPrice).ToList();
                if (samePriceMyBidOrders.Any())
                {
                    foreach (var o in samePriceMyBidOrders)
                    {
                        output.MyBidOrders.Add(o.orderId);
                        output.MyBidSize += o.leavesQty;
                    }
                }
            }

            // Also covers the no-bid case, where MyBidSize was never set; a bid side whose best
            // orders have leavesQty summing to 0 is cleared as well.
            if (output.MyBidSize == null || output.MyBidSize == 0)
            {
                output.MyBidPrice = null;
                output.MyBidSize = null;
                output.MyBidOrders = null;
            }

            List<NewSingleOrder> asks = myOrders.Where(c => c.side == (byte) OrderSide.Sell).ToList();
            if (asks.Any())
            {
                // The offer side mirrors the bid side but takes the lowest sell price: sells at
                // 10.5 and 11.0 give MyOfferPrice 10.5.
                double minSellPrice = asks.Min(c => c.price);
                output.MyOfferPrice = minSellPrice;
                output.MyOfferSize = 0;
                output.MyOfferOrders = new List<string>();
                var samePriceMyOfferOrders = asks.Where(c => c.price == minSellPrice).ToList();
                if (samePriceMyOfferOrders.Any())
                {
                    foreach (var o in samePriceMyOfferOrders)
                    {
                        output.MyOfferOrders.Add(o.orderId);
                        output.MyOfferSize += o.leavesQty;
                    }
                }
            }

            if (output.MyOfferSize == null || output.MyOfferSize == 0)
            {
                output.MyOfferPrice = null;
                output.MyOfferSize = null;
                output.MyOfferOrders = null;
            }

            return output;
        }
        #endregion
    }
}
