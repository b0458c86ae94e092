/*
 * Data classes with no logic, used as query bodies and results. They cover reference data rows per
 * product and trade date, requests for reference data and option underlyings, and a
 * maturity-to-underlying row. The rest are funds, portfolios holding positions, single orders,
 * market-making status, theo price adjustments, strategy containers and strategies.
 */
using System.Collections.Generic;

namespace OmmModels.Models.Omm
{
    /// <summary>
    /// One row per product per trade date; the example client keeps only the rows of the highest
    /// tradeDate and indexes them by productId.
    /// </summary>
    public class RefData
    {
        public int tradeDate { get; set; }
        public string productId { get; set; }
        public string englishName { get; set; }
        public string securityType { get; set; }
        public string underlying { get; set; }
        public int maturityDate { get; set; }
        public double strikePx { get; set; }
        public char callOrPut { get; set; }
        public double prevClose { get; set; }
        public int openInterest { get; set; }
        /// <summary>
        /// Price and quantity limits come as separate upper and lower fields; nothing here checks
        /// that the lower one does not exceed the upper.
        /// </summary>
        public double priceUpperLimit { get; set; }
        public double priceLowerLimit { get; set; }
        public int buyQtyUpperLimit { get; set; }
        public int buyQtyLowerLimit { get; set; }
        public int sellQtyUpperLimit { get; set; }
        public int sellQtyLowerLimit { get; set; }
    }

    /// <summary>
    /// The example client sends only groupId, leaving tradeDate at 0, and then picks the latest
    /// date from the rows returned.
    /// </summary>
    public class QueryRefDataRequest
    {
        public int groupId { get; set; }
        public int tradeDate { get; set; }
    }

    /// <summary>
    /// Unlike the reference data request, the example client sets tradeDate here, to the latest
    /// date found in the reference rows.
    /// </summary>
    public class QueryOptionUnderlyingsRequest
    {
        public int groupId { get; set; }
        public int tradeDate { get; set; }
    }

    public class QueryOptionUnderlyingsResponse
    {
        public int tradeDate { get; set; }
        public List<QuantLibrary.ProductGroup> productGroups { get; set; }
    }

    public class MaturityDateAndUnderlying
    {
        public string productGroupName { get; set; }
        public int maturityDate { get; set; }
        public string underlying { get; set; }
    }

    public class FundProduct
    {
        public int fundId { get; set; }
        public string fundName { get; set; }
        public int groupId { get; set; }
    }

    public class Portfolio
    {
        public int portfolioId { get; set; }
        public string portfolioName { get; set; }
        public int groupId { get; set; }
        public int fundId { get; set; }
        public string hedgeContract { get; set; }
        /// <summary>
        /// The portfolio holds cost, PnL and Greek totals beside its positions; nothing here
        /// recomputes them from the positions.
        /// </summary>
        public double contractMultiplier { get; set; }
        public double totalCostBought { get; set; }
        public double totalCostSold { get; set; }
        public double cashDividend { get; set; }
        public double realizedPnl { get; set; }
        public double unrealizedPnl { get; set; }
        public double unrealizedPnlMtt { get; set; }
        public double delta { get; set; }
        public double gamma { get; set; }
        public double vega { get; set; }
        public double theta { get; set; }
        public double rho { get; set; }
        /// <summary>
        /// Positions are keyed by a string; nothing in this class ties the key to a position's
        /// securityId.
        /// </summary>
        public Dictionary<string, Position> positions { get; set; }
    }

    public class Position
    {
        public int positionId { get; set; }
        public int groupId { get; set; }
        public int fundId { get; set; }
        public int portfolioId { get; set; }
        public string securityId { get; set; }
        public string securityName { get; set; }
        public int maturityDate { get; set; }
        /// <summary>
        /// Long and short quantities are kept apart rather than netted, each with a separate figure
        /// for today.
        /// </summary>
        public int longQty { get; set; }
        public int shortQty { get; set; }
        public int longQtyToday { get; set; }
        public int shortQtyToday { get; set; }
        public double totalCostBought { get; set; }
        public double totalCostSold { get; set; }
        public double price { get; set; }
        public double longPosPrice { get; set; }
        public double shortPosPrice { get; set; }
        public double marginPrice { get; set; }
        public double unrealizedPnl { get; set; }
        public double unrealizedPnlMtt { get; set; }
        public double realizedPnl { get; set; }
        public double marginUsed { get; set; }
        public double delta { get; set; }
        public double gamma { get; set; }
        public double vega { get; set; }
        public double theta { get; set; }
        public double rho { get; set; }
    }

    public class NewSingleOrder
    {
        public int tradeDate { get; set; }
        public string orderId { get; set; }
        public string clOrdId { get; set; }
        public string origClOrdId { get; set; }
        public string productId { get; set; }
        public string productName { get; set; }
        public string securityType { get; set; }
        public long transactionTime { get; set; }
        public byte side { get; set; }
        public byte ordType { get; set; }
        /// <summary>
        /// price and priceLong are both stored, and nothing here keeps them consistent, so each
        /// must be set on its own.
        /// </summary>
        public double price { get; set; }
        public long priceLong { get; set; }
        public int orderQty { get; set; }
        public byte timeInForce { get; set; }
        public byte positionEffect { get; set; }
        /// <summary>
        /// maxPriceLevel is a short here, while ExecutionReport2 holds maxPriceLevels as a byte.
        /// </summary>
        public short maxPriceLevel { get; set; }
        public string text { get; set; }
        public byte ordStatus { get; set; }
        public int cumQty { get; set; }
        public int leavesQty { get; set; }
        public double avgPx { get; set; }
        public int userId { get; set; }
        public int accountId { get; set; }
        public int fundId { get; set; }
        public int portfolioId { get; set; }
        public int strategyId { get; set; }
        public byte acctIdSource { get; set; }
        public string brokerId { get; set; }
    }

    public class PortfolioDefaultAccount
    {
        public int groupId { get; set; }
        public int portfolioId { get; set; }
        public int accountId { get; set; }
    }

    public class MarketMakingStatus
    {
        public int groupId { get; set; }
        public string underlying { get; set; }
        public string productId { get; set; }
        /// <summary>
        /// status is a single byte and TheoPriceAdjust's changeVal an int; both records are keyed
        /// by group, underlying and product.
        /// </summary>
        public byte status { get; set; }
    }

    public class TheoPriceAdjust
    {
        public int groupId { get; set; }
        public string underlying { get; set; }
        public string productId { get; set; }
        public int changeVal { get; set; }
    }

    public class StrategyContainer
    {
        public int containerId { get; set; }
        public string containerName { get; set; }
        public int groupId { get; set; }
    }

    /// <summary>
    /// A strategy points to its container by containerId; strategyStatus is a plain int.
    /// </summary>
    public class Strategy
    {
        public int strategyId { get; set; }
        public int containerId { get; set; }
        public int strategyStatus { get; set; }
    }
}
