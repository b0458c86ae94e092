/*
 * Data shapes with no logic: pricing settings for an option group with a list of per-month
 * entries, a trade execution record, vol model and vol curve descriptors, fitted vols held as
 * separate strike and vol lists, and portfolio default account request and response wrappers
 * around the PortfolioDefaultAccount type from the Omm models.
 */
using System.Collections.Generic;
using OmmModels.Models.Omm;

namespace OmmModels.Models.CustomizedFromJava
{
    /// <summary>
    /// groupId is a short here and in UpdateOptionParameterResponse, while the request classes use
    /// int, so values passed between them need a conversion.
    /// </summary>
    public class OptionParameter
    {
        public short groupId { get; set; }
        public int userId { get; set; }
        public string pricingProduct { get; set; }
        /// <summary>
        /// Pricing type, pricing model, exercise style, day counter and price conversion are all
        /// plain ints; nothing here limits them to valid codes.
        /// </summary>
        public int pricingType { get; set; }
        public double w { get; set; }
        public int pricingModel { get; set; }
        public int exerciseStyle { get; set; }
        public int dayCounter { get; set; }
        public bool calcImplPx { get; set; }
        public int convertPx { get; set; }
        public List<MonthlyParameter> monthlyParameterList { get; set; }
    }

    public class MonthlyParameter
    {
        public int mo { get; set; }
        public string s { get; set; }
        public double m { get; set; }
        public double d { get; set; }
        public double r { get; set; }
    }

    public class UpdateOptionParameterResponse
    {
        public short groupId { get; set; }
    }

    public class ExecutionReport2
    {
        public string execId { get; set; }
        public char execType { get; set; }
        public string orderId { get; set; }
        public string clOrdId { get; set; }
        public string origClOrdId { get; set; }
        public string securityId { get; set; }
        public string micCode { get; set; }
        /// <summary>
        /// price and lastPx are long integers here, unlike the double price of NewSingleOrder; most
        /// order fields are single bytes, and execType is a char.
        /// </summary>
        public long price { get; set; }
        public int orderQty { get; set; }
        public byte side { get; set; }
        public byte ordType { get; set; }
        public int accountId { get; set; }
        public int fundId { get; set; }
        public int portfolioId { get; set; }
        public int strategyId { get; set; }
        public byte timeInForce { get; set; }
        public byte positionEffect { get; set; }
        public byte maxPriceLevels { get; set; }
        public byte ordStatus { get; set; }
        public int leavesQty { get; set; }
        public int cumQty { get; set; }
        public long lastPx { get; set; }
        public int lastQty { get; set; }
        public long transactTime { get; set; }
        public int tradeDate { get; set; }
        public int reasonCode { get; set; }
        public string reason { get; set; }
        public byte acctIdSource { get; set; }
        public string submittingBrokerId { get; set; }
        public string contraBrokerId { get; set; }
        public string localAccount { get; set; }
        public byte orderOrQuote { get; set; }
        public byte strategyType { get; set; }
        public string quoteReqId { get; set; }
    }

    public class VolModel
    {
        public int groupId { get; set; }
        public string productGroupName { get; set; }
        public int month { get; set; }
        public int volCurveType { get; set; }
        public string FutureSymbol { get; set; }
    }

    /// <summary>
    /// VolCurve and VolCurveResponse have the same properties, and both hold volCurveType as an int
    /// rather than the VolCurveType enum.
    /// </summary>
    public class VolCurve
    {
        public int groupId { get; set; }
        public int volCurveType { get; set; }
        public int maturityDate { get; set; }
        public string productGroup { get; set; }
    }

    public class VolCurveResponse
    {
        public int groupId { get; set; }
        public int volCurveType { get; set; }
        public int maturityDate { get; set; }
        public string productGroup { get; set; }
    }

    public class VolsResponse
    {
        public string productGroup { get; set; }
        public int maturityDate { get; set; }
        public string model { get; set; }
        /// <summary>
        /// strikes and vols are separate lists; nothing here makes them the same length.
        /// </summary>
        public List<double> strikes { get; set; }
        public List<double> vols { get; set; }
    }

    /// <summary>
    /// Request and response share one shape: a group id and a list of default accounts.
    /// </summary>
    public class PortfolioDefaultAccountsRequest
    {
        public int groupId { get; set; }
        public List<PortfolioDefaultAccount> portfolioDefaultAccounts { get; set; }
    }

    public class PortfolioDefaultAccountResponse
    {
        public int groupId { get; set; }
        public List<PortfolioDefaultAccount> portfolioDefaultAccounts { get; set; }
    }
}
