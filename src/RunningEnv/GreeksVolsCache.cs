/*
 * Keeps process-wide option pricing results and runs the loop that recomputes them. GreekCalcTask
 * runs on its own thread and subscribes to quote arrivals from the message bus, which only enqueue
 * into MarketQuoteQs. Every 100 ms it drains CalcPendingQueue and then MarketQuoteQs. A pricing
 * underlying fans out to the option symbols that depend on it, and each symbol with a cached quote
 * is priced by CalcGreeks up to three times: from its market price, and at the stored trade and
 * position vols when those exist. Each result is stored or cleared in the matching dictionary and
 * is always published on the message bus.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using NLog;
using OmmBase.Models;
using OmmBase.Services;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels;
using OmmModels.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using QLNet;

namespace OmmBase.RunningEnv
{
    public static class GreeksVolsCache
    {
        private static readonly NLog.Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set at the top of each loop pass, before the 100 ms sleep, so it shows when the
        /// calculation thread last cycled; an old value means a pass is still busy.
        /// </summary>
        public static DateTime LatestIdleTime { get; set; }

        /// <summary>
        /// Holds the last successful market-mode result per product id; an entry is removed when a
        /// later market calculation for that product fails, so readers never see the earlier greeks
        /// after a failure.
        /// </summary>
        public static ConcurrentDictionary<string, PriceAndGreeks> MarketGreeks { get; } =
            new ConcurrentDictionary<string, PriceAndGreeks>();

        /// <summary>
        /// Same store-or-remove rule as MarketGreeks, fed by the trade-vol pass.
        /// </summary>
        public static ConcurrentDictionary<string, PriceAndGreeks> TradeGreeks { get; } =
            new ConcurrentDictionary<string, PriceAndGreeks>();

        /// <summary>
        /// Same store-or-remove rule as MarketGreeks, fed by the position-vol pass.
        /// </summary>
        public static ConcurrentDictionary<string, PriceAndGreeks> PositionGreeks { get; } =
            new ConcurrentDictionary<string, PriceAndGreeks>();

        /// <summary>
        /// Filled from the Vol field of each successful market-mode result and removed together
        /// with its MarketGreeks entry.
        /// </summary>
        public static ConcurrentDictionary<string, double> MarketVols { get; } =
            new ConcurrentDictionary<string, double>();

        /// <summary>
        /// A product is priced in position mode only while it has an entry here.
        /// </summary>
        public static ConcurrentDictionary<string, double> PositionVols { get; } =
            new ConcurrentDictionary<string, double>();

        /// <summary>
        /// A product is priced in trade mode only while it has an entry here.
        /// </summary>
        public static ConcurrentDictionary<string, double> TradeVols { get; } =
            new ConcurrentDictionary<string, double>();

        public static ConcurrentDictionary<string, double> StrikeTradeVols { get; } =
            new ConcurrentDictionary<string, double>();

        public static ConcurrentDictionary<string, double> StrikePositionVols { get; } =
            new ConcurrentDictionary<string, double>();

        public static ConcurrentDictionary<string, VolModel> PositionGreeksModel { get; } =
            new ConcurrentDictionary<string, VolModel>();

        public static ConcurrentDictionary<string, VolModel> OptionPricingModel { get; } =
            new ConcurrentDictionary<string, VolModel>();

        /// <summary>
        /// The QuoteArrived handler fills this queue from the message bus and GreekCalcTask drains
        /// it; it holds every quote, and only pricing underlyings are kept once dequeued.
        /// </summary>
        public static ConcurrentQueue<MarketQuoteQ> MarketQuoteQs { get; } =
            new ConcurrentQueue<MarketQuoteQ>();

        /// <summary>
        /// Product ids queued for recalculation apart from quote arrival; drained before
        /// MarketQuoteQs on each pass and expected to hold pricing underlyings only.
        /// </summary>
        public static ConcurrentQueue<string> CalcPendingQueue { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// Prices one option from its quote and a vol. Each missing input ends early with a result
        /// that carries only ProductId and an error code, so callers branch on ErrorCode rather
        /// than null. The checks run in this order: product group, reference data, a positive
        /// strike, a cached quote of the pricing product, and a multiplier that is neither NaN nor
        /// zero.
        /// </summary>
        public static PriceAndGreeks CalcGreeks(MarketQuoteQ quoteQ, double vol, GreeksOutputType greeksOutputType)
        {

            var productId = quoteQ.ProductId;
            Log.Trace("Now calcing product id: " + productId + " greeks...");
            var productGroupName = OptionParameterUtil.GetProductGroupNameBySymbolId(productId);
            if (string.IsNullOrEmpty(productGroupName))
            {
                Log.Error(
                    "productGroupName is null in code logic, if this happens in testing case, it would be normal, otherwise, check your code!");

                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NoOptionParameter
                };
            }
            if (!StaticData.LastRefDataDict.TryGetValue(productId, out var refData))
            {
                Log.Error("LastRefDataDict TryGetValue with " + productId + " failed! Check program code!!!");
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NoRefData
                };
            }

            if (refData.strikePx <= 0)
            {
                Log.Debug("Invalid strike price in refdata of product id: " + productId + "!");
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NoStrikePrice
                };
            }

            // Parameters are chosen by product group and by the option's own maturity, so
            // different expiries of one group can price off different pricing products.
            var optionParameterDetail =
                OptionParameterUtil.GetProductGroupOptParamByProductGroupNameAndMaturity(productGroupName,
                    refData.maturityDate);

            if (!MarketDataCache.QuoteCache.TryGetValue(optionParameterDetail.PricingProduct,
                    out var underlyingMarketQuoteQ))
            {
                Log.Debug("failed get the underlying price " + optionParameterDetail.PricingProduct +
                          " which productId is " + productId + "!!");
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NoUnderlyingPrice
                };
            }

            // maturityDate must print as an eight-digit year, month, day value; any other form
            // makes ParseExact throw a FormatException out of this method.
            var expiryDate = DateTime.ParseExact(refData.maturityDate.ToString(), "yyyyMMdd",
                CultureInfo.InvariantCulture);
            var maturityTime = 150;
            // A NaN or zero multiplier is rejected before it is handed to the underlying price
            // calculation below.
            if (double.IsNaN(optionParameterDetail.Multiplier) || optionParameterDetail.Multiplier == 0)
            {
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.MultiplierError
                };
            }

            // The pricing product's price is taken with the group's multiplier, while the option's
            // own price below uses a multiplier of 1.
            var underlyingPrice = OptionParameterUtil.GetPriceFromPricingType(underlyingMarketQuoteQ,
                (PricingType) optionParameterDetail.PricingType, optionParameterDetail.Weight,
                optionParameterDetail.Multiplier);
            var optionUnderlyingPrice = OptionParameterUtil.GetPriceFromPricingType(quoteQ,
                (PricingType) optionParameterDetail.PricingType, optionParameterDetail.Weight,
                1);
            // At least one of a positive option price or a positive vol is needed; the market pass
            // gives vol 0, so it fails here whenever the option price is not positive.
            if (optionUnderlyingPrice <= 0 && vol <= 0)
            {
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NeitherVolNorOptionPrice
                };
            }
            // A callOrPut of 'C' prices a call and any other value a put; the valuation date is
            // today's local date.
            var result = CalcGreeksQlnet.Calc(optionParameterDetail.PricingModel,
                optionParameterDetail.ExerciseStyle,
                refData.callOrPut == 'C', underlyingPrice,
                refData.strikePx,
                optionParameterDetail.Dividend, optionParameterDetail.FreeRiskRate,
                vol,
                expiryDate, optionParameterDetail.DayCounter, DateTime.Today, maturityTime,
                optionUnderlyingPrice, greeksOutputType);
            if (result == null)
            {
                return new PriceAndGreeks
                {
                    ProductId = productId,
                    ErrorCode = GreeksResultErrorCode.NoResults
                };
            }

            // Identifying fields from the reference data and parameters are copied onto the result
            // so subscribers can group it without looking the option up again.
            result.ProductId = productId;
            result.PricingProduct = optionParameterDetail.PricingProduct;
            result.Underlying = optionParameterDetail.PricingUnderlying;
            result.ProductGroupName = productGroupName;
            result.Maturity = refData.maturityDate;

            result.IsCall = refData.callOrPut == 'C';
            result.Strike = refData.strikePx;

            return result;
        }

        /// <summary>
        /// Loops forever and never returns, so it needs a dedicated thread; each call also adds
        /// another QuoteArrived subscription.
        /// </summary>
        public static void GreekCalcTask()
        {
            Thread.CurrentThread.Name = "Greeks Calcing Thread";
            OmmMessageBusService.Instance.QuoteArrived += InstanceOnQuoteArrived;

            while (true)
            {
                LatestIdleTime = DateTime.Now;
                Thread.Sleep(100);
                while (!CalcPendingQueue.IsEmpty)
                {
                    // A failed TryDequeue just goes back to the loop test.
                    if (!CalcPendingQueue.TryDequeue(out var productId)) continue;
                    // Ids dequeued before option parameters are initialised are dropped, not put
                    // back.
                    if (!OptionParameterUtil.IsInited)
                    {
                        continue;
                    }
                    if (!OptionParameterUtil.IsPricingUnderlying(productId))
                    {
                        Log.Warn("productId " + productId +
                                 " should not be appeard in calcing queue as it is not pricing underlying!");
                    }
                    else
                    {
                        var symbols = OptionParameterUtil.GetSymbolsNeedToBeCalcByPricingUnderlying(productId);
                        try
                        {
                            CalcGreeksBySymbols(symbols);
                        }
                        catch (Exception e)
                        {
                            // On any pricing exception the option parameters of the product's
                            // underlying and its product group are removed locally, so later
                            // passes stop pricing that group.
                            Log.Error(e);
                            var productGroupName = OptionParameterUtil.GetProductGroupNameBySymbolId(productId);
                            var refData = StaticData.LastRefDataDict[productId];
                            LocalUserData.OptionParameters.TryRemove(refData.underlying, out _);
                            OptionParameterUtil.RemoveProductGroupInLocalOptionParametersByProductName(
                                productGroupName);
                            Log.Error(productId + " failed with " + productGroupName +
                                      " greeks calc exception, removed productGroupName " +
                                      productGroupName + " from local option parameter!");
                        }
                    }
                }
                // With no quotes queued the pass ends and the thread sleeps again.
                if (MarketQuoteQs.IsEmpty)
                {
                    continue;
                }
                while (!MarketQuoteQs.IsEmpty)
                {
                    if (!MarketQuoteQs.TryDequeue(out var quoteQ)) continue;
                    if (string.IsNullOrEmpty(quoteQ.ProductId))
                    {
                        Debug.Fail("EMPTY PRODUCT ID IN REF DATA!!");
                        continue;
                    }
                    if (!OptionParameterUtil.IsInited)
                    {
                        continue;
                    }
                    // Quotes of products that are not pricing underlyings are discarded; options
                    // are priced only when their pricing underlying ticks, using the option quote
                    // cached at that moment.
                    if (!OptionParameterUtil.IsPricingUnderlying(quoteQ.ProductId))
                    {
                        continue;
                    }
                    var symbols = OptionParameterUtil.GetSymbolsNeedToBeCalcByPricingUnderlying(quoteQ.ProductId);
                    try
                    {
                        CalcGreeksBySymbols(symbols);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                        var productGroupName = OptionParameterUtil.GetProductGroupNameBySymbolId(quoteQ.ProductId);
                        var refData = StaticData.LastRefDataDict[quoteQ.ProductId];
                        LocalUserData.OptionParameters.TryRemove(refData.underlying, out _);
                        OptionParameterUtil.RemoveProductGroupInLocalOptionParametersByProductName(
                            productGroupName);
                        Log.Error(quoteQ.ProductId + " failed with " + productGroupName +
                                  " greeks calc exception, removed productGroupName " +
                                  productGroupName + " from local option parameter!");
                    }
                }
            }
        }

        /// <summary>
        /// Symbols without a cached quote are skipped; for the rest the market, trade and position
        /// passes run in that order on the same quote.
        /// </summary>
        private static void CalcGreeksBySymbols(List<string> symbols)
        {
            foreach (var symbol in symbols)
            {
                if (!MarketDataCache.QuoteCache.ContainsKey(symbol)) continue;
                var quote = MarketDataCache.QuoteCache[symbol];
                CalcAndUpdateMarket(quote);
                CalcAndUpdateTrade(quote);
                CalcAndUpdatePosition(quote);
            }
        }

        /// <summary>
        /// Only products with a trade vol are priced, in Price output mode.
        /// </summary>
        private static void CalcAndUpdateTrade(MarketQuoteQ quote)
        {
            if (!TradeVols.ContainsKey(quote.ProductId)) return;
            var vol = TradeVols[quote.ProductId];
            var result = CalcGreeks(quote, vol, GreeksOutputType.Price);
            OnTradeGreeksUpdate(result);
        }

        /// <summary>
        /// Only products with a position vol are priced, in Greeks output mode.
        /// </summary>
        private static void CalcAndUpdatePosition(MarketQuoteQ quote)
        {
            if (!PositionVols.ContainsKey(quote.ProductId)) return;
            var vol = PositionVols[quote.ProductId];
            var result = CalcGreeks(quote, vol, GreeksOutputType.Greeks);
            OnPositionGreeksUpdate(result);
        }

        /// <summary>
        /// The market pass gives vol 0 and Vol output mode, so CalcGreeks must work from the
        /// option's own price.
        /// </summary>
        private static void CalcAndUpdateMarket(MarketQuoteQ quote)
        {
            var result = CalcGreeks(quote, 0, GreeksOutputType.Vol);
            if (result == null) return;
            OnMarketGreeksUpdate(result);
        }

        /// <summary>
        /// Runs on whatever thread raises the event; it only enqueues, so the pricing itself
        /// happens on the calculation thread.
        /// </summary>
        private static void InstanceOnQuoteArrived(object sender, MarketQuoteQ e)
        {
            MarketQuoteQs.Enqueue(e);
        }

        /// <summary>
        /// Success overwrites both the greeks and the vol for the product, and any error code
        /// removes both; the result, error or not, is then published as GreeksType.Market.
        /// </summary>
        private static void OnMarketGreeksUpdate(PriceAndGreeks result)
        {
            if (result.ErrorCode == GreeksResultErrorCode.NoError)
            {
                MarketGreeks.AddOrUpdate(result.ProductId, result, (s, greeks) => result);
                MarketVols.AddOrUpdate(result.ProductId, result.Vol, (_, _) => result.Vol);
            }
            else
            {
                MarketGreeks.TryRemove(result.ProductId, out _);
                MarketVols.TryRemove(result.ProductId, out _);
            }
            OmmMessageBusService.Instance.OnGreeksUpdate(result, GreeksType.Market);
        }

        /// <summary>
        /// Position results follow the same rule: store on success, remove on error, always
        /// publish.
        /// </summary>
        private static void OnPositionGreeksUpdate(PriceAndGreeks result)
        {
            if (result.ErrorCode == GreeksResultErrorCode.NoError)
                PositionGreeks.AddOrUpdate(result.ProductId, result, (s, greeks) => result);
            else
            {
                PositionGreeks.TryRemove(result.ProductId, out _);
            }
            OmmMessageBusService.Instance.OnGreeksUpdate(result, GreeksType.Position);
        }

        private static void OnTradeGreeksUpdate(PriceAndGreeks result)
        {
            if (result.ErrorCode == GreeksResultErrorCode.NoError)
                TradeGreeks.AddOrUpdate(result.ProductId, result, (s, greeks) => result);
            else
            {
                TradeGreeks.TryRemove(result.ProductId, out _);
            }

            OmmMessageBusService.Instance.OnGreeksUpdate(result, GreeksType.Trade);
        }

        /// <summary>
        /// Returns two lists that line up by index with the group's symbols for the maturity:
        /// reference data and market greeks, with null where either is missing. Both lists are null
        /// when no underlying detail or no symbol list is found.
        /// </summary>
        public static (List<RefData>, List<PriceAndGreeks>) GetUnderlyingGreeks(string productGroup, int maturity)
        {
            var detail = OptionParameterUtil.GetUnderlyingByProductGroupNameAndMaturity(productGroup, maturity);
            if (detail == null) return (null, null);
            var symbols = OptionParameterUtil.GetSymbolsByProductGroupNameAndMaturity(productGroup, maturity);
            if (symbols == null) return (null, null);
            return (symbols.Select(c => StaticData.LastRefDataDict.TryGetValue(c, out var refData) ? refData : null).ToList(),
                symbols.Select(c => MarketGreeks.TryGetValue(c, out var greeks) ? greeks : null).ToList());
        }
    }
}
