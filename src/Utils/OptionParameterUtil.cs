/*
 * Keeps process-wide static tables that link product groups, maturities, futures, option symbols
 * and pricing products, and turns market quotes into prices for pricing. UpdateDetail fills the
 * tables from one server option parameter and the static reference data, working through one
 * future symbol at a time. The getters read the tables back and return null where a key is
 * missing. RemoveProductGroupInLocalOptionParametersByProductName drops a group from the local
 * parameters and from the underlying and symbol maps. The two GetPriceFromPricingType overloads
 * take last, mid, bid, ask or a weighted blend from a quote and divide it by a multiplier; the
 * string overload first looks the quote up in MarketDataCache.QuoteCache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NLog;
using OmmBase.RunningEnv;
using OmmModels.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using static OmmBase.OmmProtocol;

namespace OmmBase.Utils
{
    public static class OptionParameterUtil
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        public static bool IsInited = false;

        /// <summary>
        /// Holds at most one entry per future symbol and month, because UpdateDetail removes any
        /// entry with the same pair before it adds the new one.
        /// </summary>
        public static List<OptionParameterDetail> AllOptionParameterDetail { get; set; } = new List<OptionParameterDetail>();

        /// <summary>
        /// Keyed by product group name, then by maturity. UpdateDetail adds a maturity only when it
        /// is absent, so the first detail stored for a group and month stays until the group is
        /// removed.
        /// </summary>
        public static ConcurrentDictionary<string, Dictionary<int, OptionParameterDetail>> LocalOptionParameters { get; set; } = new ConcurrentDictionary<string, Dictionary<int, OptionParameterDetail>>();
        /// <summary>
        /// UpdateDetail adds a pricing product here only when Contains is false, and creates its
        /// entry in PricingUnderlyingToUnderlyings at the same time.
        /// </summary>
        public static ConcurrentBag<string> PricingUnderlyings { get; set; } = new ConcurrentBag<string>();

        /// <summary>
        /// Maps a pricing product to the future symbols priced from it. UpdateDetail checks
        /// Contains before each add, so a future appears once per list.
        /// </summary>
        public static ConcurrentDictionary<string, List<string>> PricingUnderlyingToUnderlyings { get; set; } =
            new ConcurrentDictionary<string, List<string>>();

        public static ConcurrentDictionary<string, string> UnderlyingToProductGroups { get; set; } = new ConcurrentDictionary<string, string>();

        public static ConcurrentDictionary<string, string> SymbolsToProductGroups { get; set; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Maps a future symbol to the option symbols found in reference data for its matched
        /// maturity. UpdateDetail replaces the whole list each time it handles that future.
        /// </summary>
        public static ConcurrentDictionary<string, List<string>> UnderlyingToOptSymbolsWhichOptionParamsExists { get; set; } =
            new ConcurrentDictionary<string, List<string>>();

        /// <summary>
        /// Keyed by group, then maturity, then the option symbols. The group's inner dictionary is
        /// swapped for an empty one at the start of every UpdateDetail call for that group.
        /// </summary>
        public static ConcurrentDictionary<string, Dictionary<int, List<string>>> ProductGroupMaturityToSymbols { get; set; } =
            new ConcurrentDictionary<string, Dictionary<int, List<string>>>();

        /// <summary>
        /// Filled in the same first-wins way as LocalOptionParameters, but
        /// RemoveProductGroupInLocalOptionParametersByProductName does not touch it.
        /// </summary>
        public static ConcurrentDictionary<string, Dictionary<int, OptionParameterDetail>> ProductGroupMaturityToOptionParameter { get; set; } =
            new ConcurrentDictionary<string, Dictionary<int, OptionParameterDetail>>();

        /// <summary>
        /// Both string maps are rebuilt as filtered copies and the properties are reassigned, so
        /// code still holding the old dictionary keeps seeing the removed entries. The symbol,
        /// maturity-to-parameter and pricing tables are left as they are.
        /// </summary>
        public static void RemoveProductGroupInLocalOptionParametersByProductName(string productName)
        {
            Log.Warn("Removing " + productName + " in local option parameters!");
            LocalOptionParameters.TryRemove(productName, out var optionParameterDetails);
            UnderlyingToProductGroups = new ConcurrentDictionary<string, string>(UnderlyingToProductGroups.Where(c => c.Value != productName));
            SymbolsToProductGroups = new ConcurrentDictionary<string, string>(SymbolsToProductGroups.Where(c => c.Value != productName));
        }

        /// <summary>
        /// Returns null, with a debug log entry, when either the group or the maturity is missing.
        /// </summary>
        public static OptionParameterDetail GetProductGroupOptParamByProductGroupNameAndMaturity(string productGroupName, int maturity)
        {
            if (!LocalOptionParameters.ContainsKey(productGroupName))
            {
                Log.Debug($"Might be server data missing! GetProductGroupOptParamByProductGroupName, Missing option params of {productGroupName}-{maturity}");
                return null;
            }

            if (!LocalOptionParameters[productGroupName].ContainsKey(maturity))
            {
                Log.Debug($"Might be server data missing! GetProductGroupOptParamByProductGroupName, Missing option params of {productGroupName}-{maturity}");
                return null;
            }

            return LocalOptionParameters[productGroupName][maturity];
        }

        /// <summary>
        /// Reads ProductGroupMaturityToOptionParameter rather than LocalOptionParameters, and
        /// returns null without logging when a key is missing.
        /// </summary>
        public static OptionParameterDetail GetUnderlyingByProductGroupNameAndMaturity(string productGroupName, int maturity)
        {
            if (!ProductGroupMaturityToOptionParameter.ContainsKey(productGroupName))
                return null;
            var curMaturityToOptionParameter = ProductGroupMaturityToOptionParameter[productGroupName];
            return curMaturityToOptionParameter.ContainsKey(maturity) ? curMaturityToOptionParameter[maturity] : null;
        }

        public static string GetProductGroupNameByUnderlying(string underlying)
        {
            return UnderlyingToProductGroups.ContainsKey(underlying) ? UnderlyingToProductGroups[underlying] : null;
        }

        public static string GetProductGroupNameBySymbolId(string symbolId)
        {
            return SymbolsToProductGroups.ContainsKey(symbolId) ? SymbolsToProductGroups[symbolId] : null;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it changes the table.
        /// </summary>
        public static List<string> GetSymbolsByProductGroupNameAndMaturity(string productName, int maturity)
        {
            if (!ProductGroupMaturityToSymbols.ContainsKey(productName))
                return null;
            return ProductGroupMaturityToSymbols[productName].ContainsKey(maturity) ? ProductGroupMaturityToSymbols[productName][maturity] : null;
        }

        /// <summary>
        /// Joins the option symbols of every future priced from productId. Both indexers throw
        /// KeyNotFoundException when productId is not a pricing product or one of its futures has
        /// no symbol list.
        /// </summary>
        public static List<string> GetSymbolsNeedToBeCalcByPricingUnderlying(string productId)
        {
            var result = new List<string>();
            var underlyings = PricingUnderlyingToUnderlyings[productId];
            foreach (var underlying in underlyings)
            {
                result.AddRange(UnderlyingToOptSymbolsWhichOptionParamsExists[underlying]);
            }
            return result;
        }

        public static bool IsPricingUnderlying(string productId)
        {
            return PricingUnderlyings.Contains(productId);
        }

        /// <summary>
        /// Stores the parameters of one product group for each future symbol in the server list. A
        /// future is skipped with a log entry when it has no option in reference data, no matching
        /// monthly entry, an expired month, an unknown pricing product or no option rows. Returns
        /// true on success; on any exception the process exits instead.
        /// </summary>
        public static bool UpdateDetail(string productGroupName, List<string> underlyingSubListFromServer, OptionParameter optionParameter)
        {
            try
            {
                // Replaces the group's maturity-to-symbols dictionary even when it already exists,
                // so maturities from earlier calls for this group are dropped and then rebuilt
                // below.
                ProductGroupMaturityToSymbols.AddOrUpdate(productGroupName, new Dictionary<int, List<string>>(), (_, __) => new Dictionary<int, List<string>>());

                // Created only when missing, so maturities stored by earlier calls survive.
                if (!LocalOptionParameters.ContainsKey(productGroupName))
                    LocalOptionParameters.AddOrUpdate(productGroupName, new Dictionary<int, OptionParameterDetail>(), (_, __) => new Dictionary<int, OptionParameterDetail>());

                for (var index = 0; index < underlyingSubListFromServer.Count; index++)
                {
                    var futureSymbol = underlyingSubListFromServer[index];
                    // The first OPT row whose underlying is this future decides which maturity is
                    // used, so the order of LastRefData matters.
                    var firstOptionOfTheFuture = StaticData.LastRefData.FirstOrDefault(c => c.underlying == futureSymbol && c.securityType == "OPT");

                    if (firstOptionOfTheFuture == null)
                    {
                        Log.Warn("Can not find any ption symbol in static data of " + futureSymbol + ", ignore this opt params.");
                        continue;
                    }

                    // The monthly entry must match that option's maturity date exactly.
                    var monthly = optionParameter.monthlyParameterList.FirstOrDefault(c => c.mo == firstOptionOfTheFuture.maturityDate);

                    if (monthly == null)
                    {
                        Log.Warn("Can not find option parameters of " + futureSymbol + ", ignore this maturity date opt params (other maturity date params in this product exist), please set it in opt params settings window.");
                        continue;
                    }

                    // Any month value below 20000000 throws here; the catch below turns that into
                    // a process exit with code -123.
                    if (monthly.mo < 20000000)
                    {
                        Log.Fatal("??? what is the mo parameter?");
                        throw new ApplicationException("APPLICATION optionParameter LOGIC ERROR!!!!");
                    }
                    // Months before StaticData.LastDayInt count as expired and are skipped.
                    if (monthly.mo < StaticData.LastDayInt)
                    {
                        Log.Warn($"Ignoring the expired option parameters month: {monthly.mo} in {productGroupName}");
                        continue;
                    }

                    // An empty s stops the process with code -124. Debug.Fail only takes effect in
                    // builds where DEBUG is defined.
                    if (string.IsNullOrEmpty(monthly.s))
                    {
                        Debug.Fail("CHECK YOUR CODE! ALL MONTHLY PARAMETERS MUST BE FILLED WITH TOP LEVEL!");
                        Log.Fatal("CHECK YOUR CODE! ALL MONTHLY PARAMETERS MUST BE FILLED WITH TOP LEVEL!");
                        Environment.Exit(-124);
                    }

                    var pricingProductId = monthly.s;

                    // The pricing product named by s must exist in LastRefDataDict, otherwise this
                    // future is skipped.
                    if (!StaticData.LastRefDataDict.ContainsKey(pricingProductId))
                    {
                        Log.Error("no pricing product in ref data: " + pricingProductId);
                        continue;
                    }

                    // Collects every OPT row of this future whose maturity equals the matched
                    // month.
                    var monthlyOptionParameters = StaticData.LastRefData.Where(c => c.underlying == futureSymbol && c.maturityDate > 20000000 && c.maturityDate == monthly.mo && c.securityType == "OPT").ToList();
                    if (!monthlyOptionParameters.Any())
                    {
                        Log.Error($"no ref data of monthly option parameter which productGroupName is {productGroupName}, month: {monthly.mo}");
                        continue;
                    }

                    // Clears or creates the list so it ends with only this future's symbols. When
                    // two futures in one call share a month, the later future's clear removes the
                    // earlier future's symbols.
                    if (ProductGroupMaturityToSymbols[productGroupName].ContainsKey(monthly.mo)) ProductGroupMaturityToSymbols[productGroupName][monthly.mo].Clear();
                    if (!ProductGroupMaturityToSymbols[productGroupName].ContainsKey(monthly.mo)) ProductGroupMaturityToSymbols[productGroupName].Add(monthly.mo, new List<string>());
                    // Replaced rather than appended, so the list reflects only the current
                    // reference data.
                    UnderlyingToOptSymbolsWhichOptionParamsExists[futureSymbol] = new List<string>();
                    foreach (var optionRefData in monthlyOptionParameters)
                    {
                        ProductGroupMaturityToSymbols[productGroupName][monthly.mo].Add(optionRefData.productId);
                        Log.Debug(optionRefData.productId);
                        SymbolsToProductGroups.AddOrUpdate(optionRefData.productId, productGroupName, (_, __) => productGroupName);
                        UnderlyingToOptSymbolsWhichOptionParamsExists[futureSymbol].Add(optionRefData.productId);
                    }

                    // Group-wide fields come from optionParameter, while month, rates, dividend
                    // and pricing underlying come from the matched monthly entry.
                    var curOptionParameterDetail = new OptionParameterDetail
                    {
                        FutureSymbol = futureSymbol,
                        ProductGroupName = productGroupName,
                        BorrowRate = monthly.m,
                        CalcImplPx = optionParameter.calcImplPx,
                        ConvertPx = optionParameter.convertPx,
                        DayCounter = optionParameter.dayCounter,
                        Dividend = monthly.d,
                        ExerciseStyle = optionParameter.exerciseStyle,
                        FreeRiskRate = monthly.r,
                        GroupId = optionParameter.groupId,
                        Month = monthly.mo,
                        PricingUnderlying = monthly.s,
                        Weight = optionParameter.w,
                        Multiplier = monthly.m,
                        PricingModel = optionParameter.pricingModel,
                        PricingProduct = optionParameter.pricingProduct,
                        PricingType = optionParameter.pricingType,
                        UserId = optionParameter.userId,
                    };

                    // Removes any earlier detail with the same future and month, keeping one per
                    // pair.
                    AllOptionParameterDetail.RemoveAll(c => c.FutureSymbol == futureSymbol && c.Month == monthly.mo);
                    AllOptionParameterDetail.Add(curOptionParameterDetail);

                    // Registration uses optionParameter.pricingProduct, not the monthly s value,
                    // as the pricing key.
                    if (!PricingUnderlyings.Contains(curOptionParameterDetail.PricingProduct))
                    {
                        PricingUnderlyings.Add(curOptionParameterDetail.PricingProduct);
                        PricingUnderlyingToUnderlyings.TryAdd(curOptionParameterDetail.PricingProduct, new List<string>());
                    }

                    if (!PricingUnderlyingToUnderlyings[curOptionParameterDetail.PricingProduct].Contains(futureSymbol))
                        PricingUnderlyingToUnderlyings[curOptionParameterDetail.PricingProduct].Add(futureSymbol);


                    // Like LocalOptionParameters below, only the first detail for a group and
                    // month is stored; later calls leave it unchanged.
                    if (!ProductGroupMaturityToOptionParameter.ContainsKey(productGroupName))
                        ProductGroupMaturityToOptionParameter.TryAdd(productGroupName, new Dictionary<int, OptionParameterDetail>());

                    if (!ProductGroupMaturityToOptionParameter[productGroupName].ContainsKey(monthly.mo))
                        ProductGroupMaturityToOptionParameter[productGroupName].Add(monthly.mo, curOptionParameterDetail);

                    var localOptionParameter = LocalOptionParameters[productGroupName];
                    if (!localOptionParameter.ContainsKey(monthly.mo))
                        localOptionParameter.Add(monthly.mo, curOptionParameterDetail);
                }

                // Runs over every listed future, including skipped ones, and keeps the first group
                // seen for an underlying.
                foreach (var underlying in underlyingSubListFromServer)
                {
                    if (!UnderlyingToProductGroups.ContainsKey(underlying))
                        UnderlyingToProductGroups.AddOrUpdate(underlying, productGroupName, (_, __) => productGroupName);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception, including the one thrown for a bad month, is logged, NLog is
                // flushed so the fatal entry reaches its targets, and the process ends with code
                // -123.
                Log.Fatal(e, "option parameter error!");
                LogManager.Flush();
                Environment.Exit(-123);
            }

            return false;
        }

        /// <summary>
        /// WEIGHTED blends last and mid; the other types take a single field. The chosen price is
        /// always divided by multiplier, so a zero multiplier gives an infinite or NaN result
        /// rather than an exception.
        /// </summary>
        public static double GetPriceFromPricingType(MarketQuoteQ quoteQ, PricingType pricingType, double weight, double multiplier)
        {
            if (pricingType == PricingType.WEIGHTED)
            {
                // Weight must lie between 0 and 1 inclusive.
                if (weight < 0 || weight > 1)
                    throw new Exception($"WEIGHTED value of {quoteQ.ProductId} is invalid, which value is {weight}!!");

                // Example: Last 12, Bid1 9.8, Ask1 10.2, weight 0.25 and multiplier 2 give (12 ×
                // 0.25 + 10 × 0.75) / 2 = 10.5 / 2 = 5.25.
                return (quoteQ.Last * weight + (quoteQ.Bid1 + quoteQ.Ask1) / 2 * (1 - weight)) / multiplier;
            }

            // Any other PricingType value throws ArgumentOutOfRangeException.
            var result = pricingType switch
            {
                PricingType.LAST => quoteQ.Last,
                PricingType.MID => (quoteQ.Bid1 + quoteQ.Ask1) / 2,
                PricingType.BID => quoteQ.Bid1,
                PricingType.ASK => quoteQ.Ask1,
                _ => throw new ArgumentOutOfRangeException()
            };
            return result / multiplier;
        }

        /// <summary>
        /// Returns NaN, with a warning, when the product has no cached quote; otherwise prices the
        /// cached quote.
        /// </summary>
        public static double GetPriceFromPricingType(string productId, PricingType pricingType, double weight, double multiplier)
        {
            if (!MarketDataCache.QuoteCache.ContainsKey(productId))
            {
                Log.Warn("no product id in market cache!");
                return double.NaN;
            }
            else
            {
                var quoteQ = MarketDataCache.QuoteCache[productId];
                return GetPriceFromPricingType(quoteQ, pricingType, weight, multiplier);
            }
        }
    }

    /// <summary>
    /// One month of option parameters for a future symbol within a product group. The tables above
    /// key these by group and Month, and AllOptionParameterDetail keys them by FutureSymbol and
    /// Month.
    /// </summary>
    public class OptionParameterDetail
    {
        public string ProductGroupName { get; set; }
        public short GroupId { get; set; }

        public string PricingUnderlying { get; set; }
        public int UserId { get; set; }

        public int ExerciseStyle { get; set; }
        public int DayCounter { get; set; }

        public int PricingType { get; set; }
        public double Weight { get; set; }

        public bool CalcImplPx { get; set; }
        public int PricingModel { get; set; }
        public string PricingProduct { get; set; }
        public double Multiplier { get; set; }
        public int ConvertPx { get; set; }
        public int Month { get; set; }
        public double FreeRiskRate { get; set; }
        public double BorrowRate { get; set; }
        public double Dividend { get; set; }
        public string FutureSymbol { get; set; }
    }
}
