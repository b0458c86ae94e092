/*
 * Keeps the latest quote and top-of-book snapshot per symbol in two plain dictionaries. Each
 * AddOrUpdate replaces the stored entry for its key, so the last write wins, and the
 * single-argument overloads key by the message's ProductId.
 */
using OmmModels.Models.Customized;
using System.Collections.Generic;
using System.Linq;

namespace OmmBase.RunningEnv
{
    public static class MarketDataCache
    {
        #region Quote
        public static Dictionary<string, MarketQuoteQ> QuoteCache { get; set; } = new Dictionary<string, MarketQuoteQ>();
        /// <summary>
        /// Scans with FirstOrDefault instead of indexing, so a missing symbol gives the default of
        /// MarketQuoteQ rather than a KeyNotFoundException; GetBbo behaves the same way.
        /// </summary>
        public static MarketQuoteQ GetQuote(string symbol)
        {
            return (QuoteCache.FirstOrDefault(c => c.Key == symbol)).Value; // linq
        }
        public static void AddOrUpdate(string symbol, MarketQuoteQ quote)
        {
            QuoteCache[symbol] = quote;
        }
        public static void AddOrUpdate(MarketQuoteQ resultMessageBody)
        {
            AddOrUpdate(resultMessageBody.ProductId, resultMessageBody);
        }
        #endregion

        #region BBO
        public static Dictionary<string, TopOfBookQ> BboCache { get; set; } = new Dictionary<string, TopOfBookQ>();
        public static TopOfBookQ GetBbo(string symbol)
        {
            return (BboCache.FirstOrDefault(c => c.Key == symbol)).Value;
        }
        public static void AddOrUpdate(string symbol, TopOfBookQ quote)
        {
            BboCache[symbol] = quote;
        }
        public static void AddOrUpdate(TopOfBookQ resultMessageBody)
        {
            AddOrUpdate(resultMessageBody.ProductId, resultMessageBody);
        }
        #endregion
    }
}
