/*
 * Gathers the option chain of one underlying and maturity and turns it into a volatility fitting
 * request. BuildVolFittingRequestObj resolves the product group and its option parameters, then
 * prices the pricing product. It builds the strike list through BuildMarketVolItemList and derives
 * the expiry and year fraction. The list comes from reference data filtered to options of that
 * maturity, cut around the pricing product's cached quote. Each strike is paired with any greeks
 * found in GreeksVolsCache. Missing data is logged and yields null, while unsupported day counters
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NLog;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmBase.Utils
{

    public static class VolsUtil
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Maps the day counter code to the year length used to divide days to expiry. Code 0 gives
        /// 365 and code 1 gives 360. Any other code throws NotSupportedException, which propagates
        /// out of BuildVolFittingRequestObj.
        /// </summary>
        public static int GetDayCountDays(int dayCounter)
        {
            switch (dayCounter)
            {
                //Actual/365
                case 0:
                    return 365;
                //Actual/360
                case 1: 
                    return 360;
                case 2: //30E/360
                    throw new NotSupportedException("GetDayCountDays not supported!");
                case 3: //Actual/Actual
                    throw new NotSupportedException("GetDayCountDays not supported!");
                case 4: //BUS/252
                    throw new NotSupportedException("GetDayCountDays not supported!");
                default:
                    throw new NotSupportedException("GetDayCountDays not supported!");
            }
        }

        /// <summary>
        /// Reads the underlying from LastRefDataDict and its options from LastRefData, keeping
        /// entries whose underlying, OPT type and maturity all match. Both tuple parts are null
        /// when the underlying is unknown or has no such options.
        /// </summary>
        public static (List<RefData> symbols, RefData underlyings) GetProductIdStrikeOptionMappingFromUnderlying(string underlyingProductId, int maturity)
        {
            //Get underlying
            if (!StaticData.LastRefDataDict.TryGetValue(underlyingProductId, out var underlying))
            {
                Log.Warn($"could not find the ref data of the product id:{underlyingProductId}");
                return (null, null);
            }

            //Build symbol-strike mapping list
            var childrenSymbols = StaticData.LastRefData
                .Where(c => c.underlying == underlyingProductId && c.securityType == SecurityType.OPT && c.maturityDate == maturity)
                .ToList();

            if(childrenSymbols.Any())
                return (childrenSymbols, underlying);

            Log.Warn($"could not find any option symbols of the product id:{underlyingProductId}");
            return (null, null);
        }

        /// <summary>
        /// JSON body of the fitting request. Greeks is not serialized, pricingProductPrice is
        /// written as FuturePrice and Vols as Items. Strikes, Vols and Greeks are parallel lists
        /// over the same options, while FullStrikes holds every strike that the side filter kept.
        /// </summary>
        public class MarketVolRequest
        {
            public string ExpDate;
            public string FittingModel;
            public List<double> FullStrikes;

            [Newtonsoft.Json.JsonIgnore]
            public List<PriceAndGreeks> Greeks;

            [Newtonsoft.Json.JsonProperty("FuturePrice")]
            public double pricingProductPrice;

            public double r;
            public List<double> Strikes;
            public double t;

            [Newtonsoft.Json.JsonProperty("Items")]
            public List<double> Vols;
        }

        public static MarketVolRequest BuildVolFittingRequestObj(string underlyingProductId, int maturity, string fittingModel)
        {
            //Get underlying productGroup name
            var productGroupName = OptionParameterUtil.GetProductGroupNameByUnderlying(underlyingProductId);
            if (string.IsNullOrEmpty(productGroupName))
            {
                Log.Warn($"Could not get the {underlyingProductId} product name in option params!");
                return null;
            }

            //Get underlying productGroup Option Paras
            var productGroupOptParam = OptionParameterUtil.GetProductGroupOptParamByProductGroupNameAndMaturity(productGroupName, maturity);
            if (productGroupOptParam == null)
            {
                Log.Warn($"Could not get the option group {productGroupName} in option params!");
                return null;
            }

            //Product Price
            var productPrice = OptionParameterUtil.GetPriceFromPricingType(productGroupOptParam.PricingProduct, (PricingType)productGroupOptParam.PricingType, productGroupOptParam.Weight, productGroupOptParam.Multiplier);

            var ret = BuildMarketVolItemList(underlyingProductId, maturity);
            var list = ret.marketVolItems;
            // A null list covers a missing underlying, no options, missing parameters or no cached
            // quote for the pricing product.
            if (list == null)
                return null;

            // maturity is a yyyyMMdd integer split by division, so month and day appear in ExpDate
            // without zero padding.
            var year = Convert.ToInt32(maturity / 10000);
            var month = (maturity / 100) % 100;
            var day = maturity % 100;
            var expireDate = maturity;
            // Subtracting the yyyyMMdd integers is only a fallback. When the maturity parses as a
            // date, the value is replaced by the calendar day count from today.
            int maturityDays = expireDate - Convert.ToInt32(DateTime.Now.Date.ToString("yyyyMMdd")); //expire-today
            if (DateTime.TryParseExact(expireDate.ToString(CultureInfo.InvariantCulture), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var expiry))
                maturityDays = (expiry - DateTime.Now.Date).Days;
            // For example, 73 days with day counter 0 gives t = 73 / 365 = 0.2.
            var t = maturityDays * 1.0 / GetDayCountDays(productGroupOptParam.DayCounter);

            // Only options with greeks present and a positive vol feed the fit. The property
            // pattern also excludes a null PriceAndGreeks.
            var allFit = list.Where(c => c.PriceAndGreeks is PriceAndGreeks {Vol: > 0}).ToList();

            return new MarketVolRequest
            {
                ExpDate = $"{year}-{month}-{day}",
                FittingModel = fittingModel,
                FullStrikes = list.Select(c => c.StrikePrice).ToList(),
                r = productGroupOptParam.FreeRiskRate,
                t = t,
                pricingProductPrice = productPrice,
                Strikes = allFit.Select(c => c.StrikePrice).ToList(),
                Vols = allFit.Select(c => c.PriceAndGreeks.Vol).ToList(),
                Greeks = allFit.Select(c => c.PriceAndGreeks).ToList()
            };
        }

        public class MarketVolItem
        {
            public double StrikePrice { get; set; }
            public PriceAndGreeks PriceAndGreeks { get; set; }
            public string ProductId { get; set; }
            public bool IsCall { get; set; }
        }

        /// <summary>
        /// Builds a MarketVolItem list based on product ID and maturity.
        /// </summary>
        /// <param name="underlyingProductId">Product ID of the underlying asset.</param>
        /// <param name="maturity">Maturity date.</param>
        /// <returns>A tuple containing the underlying reference data and a list of MarketVolItem objects.</returns>
        public static (RefData options, List<MarketVolItem> marketVolItems) BuildMarketVolItemList(string underlyingProductId, int maturity)
        {
            // The first tuple element holds the underlying's ref data. The list is null when the
            // lookup or the side filter fails.
            var tmp = GetProductIdStrikeOptionMappingFromUnderlying(underlyingProductId, maturity);

            var symbols = tmp.symbols;
            var underlyingRefData = tmp.underlyings;
            var marketVolItems = BuildMarketVolItemList(symbols, underlyingRefData, maturity);
            return (underlyingRefData, marketVolItems);
        }

        /// <summary>
        /// Builds a MarketVolItem list based on a symbols list, underlying RefData, and a maturity date.
        /// </summary>
        /// <param name="symbols">List of RefData representing symbols.</param>
        /// <param name="underlyingRefData">RefData of the underlying asset.</param>
        /// <param name="maturity">Maturity date.</param>
        /// <returns>A list of MarketVolItem objects built from the symbols list.</returns>
        public static List<MarketVolItem> BuildMarketVolItemList(List<RefData> symbols, RefData underlyingRefData, int maturity)
        {
            var list = new List<MarketVolItem>();

            // Null inputs come from a failed lookup in
            // GetProductIdStrikeOptionMappingFromUnderlying and are passed on as null.
            if (symbols == null || underlyingRefData == null)
                return null;

            symbols = FilterTheAtmSides(symbols, underlyingRefData, maturity);

            if (symbols == null)
                return null;

            foreach (var productId in symbols)
            {
                PriceAndGreeks greeks = null;
                // Options without cached market greeks still get an item with a null
                // PriceAndGreeks, so FullStrikes keeps their strike.
                if (GreeksVolsCache.MarketGreeks.ContainsKey(productId.productId))
                    greeks = GreeksVolsCache.MarketGreeks[productId.productId];

                list.Add(new MarketVolItem
                {
                    StrikePrice = productId.strikePx,
                    PriceAndGreeks = greeks,
                    ProductId = productId.productId,
                    IsCall = productId.callOrPut == 'C'
                });
            }

            return list;
        }

        /// <summary>
        /// Keeps puts struck below the pricing product's current price and calls struck at or above
        /// it. Returns null with a warning when the product group, its parameters or a cached quote
        /// for the pricing product is missing.
        /// </summary>
        private static List<RefData> FilterTheAtmSides(List<RefData> symbols, RefData underlying, int maturity)
        {
            //Queries all productid-strike mapping symbols.
            var productGroupName = OptionParameterUtil.GetProductGroupNameByUnderlying(underlying.productId);
            if (string.IsNullOrEmpty(productGroupName))
            {
                Log.Warn(
                    $"no product group name, querying failed with underlying and maturity {underlying}, {maturity}, ignore this underlying vols...");
                return null;
            }

            //Get underlying productGroup Option Paras
            var productGroupOptParam = OptionParameterUtil.GetProductGroupOptParamByProductGroupNameAndMaturity(productGroupName, maturity);
            if (productGroupOptParam == null)
            {
                Log.Warn(
                    $"no product params, querying failed with underlying and maturity {underlying}, {maturity}, ignore this underlying vols...");
                return null;
            }

            if (!MarketDataCache.QuoteCache.ContainsKey(productGroupOptParam.PricingProduct))
            {
                Log.Warn(
                    $"no price cache of PricingProduct {productGroupOptParam.PricingProduct}, querying failed with underlying and maturity {underlying}, {maturity}, ignore this underlying vols...");
                return null;
            }

            var priceQuote = MarketDataCache.QuoteCache[productGroupOptParam.PricingProduct];

            //Get product price
            var finalPrice = OptionParameterUtil.GetPriceFromPricingType(priceQuote, (PricingType) productGroupOptParam.PricingType, productGroupOptParam.Weight, productGroupOptParam.Multiplier);

            //Filter the ATM way
            return symbols.Where(c =>
                (c.callOrPut == 'P' && c.strikePx < finalPrice) ||
                (c.callOrPut == 'C' && c.strikePx >= finalPrice)).ToList();
        }
    }
}
