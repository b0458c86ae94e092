/*
 * Plain data carriers with no logic beyond constructors that copy their arguments into properties.
 * They include two market quote snapshots, one with five numbered ask and bid levels and one with
 * a single ask and bid, and two enums with fixed numeric values. There is also an OPT string
 * constant and request bodies that each carry the id or ids a query or delete is keyed by. Some
 * requests are filled through a constructor and the rest through settable properties, so callers
 * build them in two styles.
 */
using System.Collections.Generic;

namespace OmmModels.Models.Customized
{
    /// <summary>
    /// Quote snapshot with five numbered ask and bid price levels, each paired with an int size,
    /// beside session figures such as open, high, low, last and previous close.
    /// </summary>
    public class MarketQuoteQ
    {
        /// <summary>
        /// Parameters run from level 5 down to level 1, asks before bids, with time, date and
        /// productId last; many neighbouring parameters share the type double or int, so a
        /// positional call with two swapped arguments still compiles and assigns the wrong fields.
        /// </summary>
        public MarketQuoteQ(string statusDesc, long amount, int openInterest, long volume, long timestamp,
            double prevClose, double last, double low, double high, double open,
            double ask5, int askSize5, double ask4, int askSize4, double ask3, int askSize3,
            double ask2, int askSize2, double ask1, int askSize1,
            double bid5, int bidSize5, double bid4, int bidSize4, double bid3, int bidSize3,
            double bid2, int bidSize2, double bid1, int bidSize1, int time, int date, string productId)
        {
            StatusDesc = statusDesc;
            Amount = amount;
            OpenInterest = openInterest;
            Volume = volume;
            Timestamp = timestamp;
            PrevClose = prevClose;
            Last = last;
            Low = low;
            High = high;
            Open = open;
            Ask5 = ask5;
            AskSize5 = askSize5;
            Ask4 = ask4;
            AskSize4 = askSize4;
            Ask3 = ask3;
            AskSize3 = askSize3;
            Ask2 = ask2;
            AskSize2 = askSize2;
            Ask1 = ask1;
            AskSize1 = askSize1;
            Bid5 = bid5;
            BidSize5 = bidSize5;
            Bid4 = bid4;
            BidSize4 = bidSize4;
            Bid3 = bid3;
            BidSize3 = bidSize3;
            Bid2 = bid2;
            BidSize2 = bidSize2;
            Bid1 = bid1;
            BidSize1 = bidSize1;
            Time = time;
            Date = date;
            ProductId = productId;
        }

        public string StatusDesc { get; set; }
        /// <summary>
        /// Amount and Volume are long while OpenInterest and the level sizes are int, so only the
        /// first two can go past 2,147,483,647.
        /// </summary>
        public long Amount { get; set; }
        public int OpenInterest { get; set; }
        public long Volume { get; set; }
        public long Timestamp { get; set; }
        public double PrevClose { get; set; }
        public double Last { get; set; }
        public double Low { get; set; }
        public double High { get; set; }
        public double Open { get; set; }
        public double Ask5 { get; set; }
        public int AskSize5 { get; set; }
        public double Ask4 { get; set; }
        public int AskSize4 { get; set; }
        public double Ask3 { get; set; }
        public int AskSize3 { get; set; }
        public double Ask2 { get; set; }
        public int AskSize2 { get; set; }
        public double Ask1 { get; set; }
        public int AskSize1 { get; set; }
        public double Bid5 { get; set; }
        public int BidSize5 { get; set; }
        public double Bid4 { get; set; }
        public int BidSize4 { get; set; }
        public double Bid3 { get; set; }
        public int BidSize3 { get; set; }
        public double Bid2 { get; set; }
        public int BidSize2 { get; set; }
        public double Bid1 { get; set; }
        public int BidSize1 { get; set; }
        /// <summary>
        /// Time and Date are plain ints and Timestamp is a separate long; nothing here checks that
        /// they agree.
        /// </summary>
        public int Time { get; set; }
        public int Date { get; set; }
        public string ProductId { get; set; }
    }

    /// <summary>
    /// Single-level snapshot: one ask and one bid with sizes, plus a settlement price and traded
    /// value and volume totals that MarketQuoteQ lacks.
    /// </summary>
    public class TopOfBookQ
    {
        /// <summary>
        /// Argument order differs from MarketQuoteQ's: the totals and open interest come first,
        /// settlePx sits before prevClose, and a single ask pair then a single bid pair follow.
        /// </summary>
        public TopOfBookQ(string statusDesc, long totalValueTraded, long totalVolumeTraded, int openInterest,
            long timestamp, double settlePx, double prevClose, double last, double low, double high, double open,
            double askPx, int askSize, double bidPx, int bidSize, int time, int date, string productId)
        {
            StatusDesc = statusDesc;
            TotalValueTraded = totalValueTraded;
            TotalVolumeTraded = totalVolumeTraded;
            OpenInterest = openInterest;
            Timestamp = timestamp;
            SettlePx = settlePx;
            PrevClose = prevClose;
            Last = last;
            Low = low;
            High = high;
            Open = open;
            AskPx = askPx;
            AskSize = askSize;
            BidPx = bidPx;
            BidSize = bidSize;
            Time = time;
            Date = date;
            ProductId = productId;
        }

        public string StatusDesc { get; set; }
        public long TotalValueTraded { get; set; }
        public long TotalVolumeTraded { get; set; }
        public int OpenInterest { get; set; }
        public long Timestamp { get; set; }
        public double SettlePx { get; set; }
        public double PrevClose { get; set; }
        public double Last { get; set; }
        public double Low { get; set; }
        public double High { get; set; }
        public double Open { get; set; }
        public double AskPx { get; set; }
        public int AskSize { get; set; }
        public double BidPx { get; set; }
        public int BidSize { get; set; }
        public int Time { get; set; }
        public int Date { get; set; }
        public string ProductId { get; set; }
    }

    /// <summary>
    /// Values are fixed explicitly, so an int cast gives the same number even if members are
    /// reordered; for example (int)PricingType.MID is 1.
    /// </summary>
    public enum PricingType
    {
        LAST = 0,
        MID = 1,
        BID = 2,
        ASK = 3,
        WEIGHTED = 4
    }

    /// <summary>
    /// QueryVolModelRequest carries this as a plain int while QueryVolCurvesRequest carries the
    /// enum, so the former needs a cast such as (int)VolCurveType.Market, which gives 1.
    /// </summary>
    public enum VolCurveType
    {
        Theo = 0,
        Market = 1
    }

    public static class SecurityType
    {
        /// <summary>
        /// A const, so its value is copied into each calling assembly at compile time, and changing
        /// it means rebuilding those callers.
        /// </summary>
        public const string OPT = "OPT";
    }

    /// <summary>
    /// Requests of this kind hold just the key one query or delete needs; they have no constructor,
    /// so an object initializer sets the key, and a key left unset is 0.
    /// </summary>
    public class DeleteFundRequest
    {
        public int fundId { get; set; }
    }

    public class QueryFundByFundIdRequest
    {
        public int fundId { get; set; }
    }

    public class QueryFundsByGroupIdRequest
    {
        public int groupId { get; set; }
    }

    public class DeletePortfolioRequest
    {
        public int portfolioId { get; set; }
    }

    public class QueryPortfolioByPortfolioIdRequest
    {
        public int portfolioId { get; set; }
    }

    public class QueryPortfoliosByFundIdRequest
    {
        public int fundId { get; set; }
    }

    public class QueryPortfoliosByGroupIdRequest
    {
        public int groupId { get; set; }
    }

    public class QueryPortfolioDataByGroupIdRequest
    {
        public int groupId { get; set; }
    }

    public class QueryPortfolioDefaultAccountsRequest
    {
        public int groupId { get; set; }
    }

    /// <summary>
    /// Unlike the single-key requests, this one needs both the group and the product group name.
    /// </summary>
    public class QueryMaturityDateAndUnderlyingRequest
    {
        public int groupId { get; set; }
        public string productGroupName { get; set; }
    }

    public class QueryOptionParameterByGroupIdRequest
    {
        public int groupId { get; set; }
    }

    /// <summary>
    /// Declaring this constructor removes the implicit parameterless one, so a GetOrdersRequest can
    /// only be created with a groupId; GetTradesRequest below works the same way.
    /// </summary>
    public class GetOrdersRequest
    {
        public GetOrdersRequest(int groupId)
        {
            this.groupId = groupId;
        }

        public int groupId { get; set; }
    }

    public class GetTradesRequest
    {
        public GetTradesRequest(int groupId)
        {
            this.groupId = groupId;
        }

        public int groupId { get; set; }
    }

    public class QueryVolModelRequest
    {
        /// <summary>
        /// The maturity is called month here, while QueryVolsRequest and QueryVolCurvesRequest call
        /// it maturityDate and name the group productGroup.
        /// </summary>
        public QueryVolModelRequest(int groupId, string productGroupName, int month, int volCurveType)
        {
            this.groupId = groupId;
            this.productGroupName = productGroupName;
            this.month = month;
            this.volCurveType = volCurveType;
        }

        public int groupId { get; set; }
        public string productGroupName { get; set; }
        public int month { get; set; }
        public int volCurveType { get; set; }
    }

    public class QueryVolsRequest
    {
        /// <summary>
        /// The modelParam list is stored by reference, so changes the caller makes to it afterwards
        /// show through in this request.
        /// </summary>
        public QueryVolsRequest(int groupId, string productGroup, int maturityDate, string model, List<double> modelParam)
        {
            this.groupId = groupId;
            this.productGroup = productGroup;
            this.maturityDate = maturityDate;
            this.model = model;
            this.modelParam = modelParam;
        }

        public int groupId { get; set; }
        public string productGroup { get; set; }
        public int maturityDate { get; set; }
        public string model { get; set; }
        public List<double> modelParam { get; set; }
    }

    public class QueryVolCurvesRequest
    {
        /// <summary>
        /// Parameter order is groupId, volCurveType, maturityDate, productGroup, not the group,
        /// name, month order of QueryVolModelRequest.
        /// </summary>
        public QueryVolCurvesRequest(int groupId, VolCurveType volCurveType, int maturityDate, string productGroup)
        {
            this.groupId = groupId;
            this.volCurveType = volCurveType;
            this.maturityDate = maturityDate;
            this.productGroup = productGroup;
        }

        public int groupId { get; set; }
        public VolCurveType volCurveType { get; set; }
        public int maturityDate { get; set; }
        public string productGroup { get; set; }
    }

    /// <summary>
    /// Keyed by group and underlying, like the theo adjustment query below.
    /// </summary>
    public class QueryMMStatusByGroupIdAndUnderlyingRequest
    {
        public int groupId { get; set; }
        public string underlying { get; set; }
    }

    public class QueryTheoPxAdjByGroupIdAndUnderlyingRequest
    {
        public int groupId { get; set; }
        public string underlying { get; set; }
    }

    /// <summary>
    /// Strategy containers and strategies are looked up by their own ids, not by group.
    /// </summary>
    public class QueryStrategyContainerByIdRequest
    {
        public int containerId { get; set; }
    }

    public class DeleteStrategyContainerRequest
    {
        public int containerId { get; set; }
    }

    public class FindStrategyRequest
    {
        public int strategyId { get; set; }
    }

    public class FindAllStrategiesRequest
    {
        public int containerId { get; set; }
    }

    public class StrategyOptionRequest
    {
        public int strategyId { get; set; }
    }
}
