/*
 * Converts market quotes between double prices and long prices scaled by 10000. Every price field
 * is multiplied by 10000 and rounded on the way out, and divided by 10000.0 on the way back.
 * Sizes, volume, amount, open interest, times and identifiers are copied without scaling. A round
 * trip keeps four decimal places and loses anything finer.
 */
using System;
using OmmModels.Models.Customized;
using static OmmBase.OmmProtocol;

namespace OmmBase.Utils
{
    public class PriceMultiplier
    {
        /// <summary>
        /// Scale factor between double prices and their long form; a price of 1.0 becomes 10000.
        /// </summary>
        public const int PRICE_MULTIPLIER = 10000;
        /// <summary>
        /// The double form makes the divisions below floating-point. Integer division would drop
        /// the fraction.
        /// </summary>
        public const double PRICE_MULTIPLIER_DOUBLE = 10000.0;
        /// <summary>
        /// Example: an Ask1 of 3.14159 becomes 31415.9 and rounds to 31416. Amount is copied as is,
        /// with no scaling.
        /// </summary>
        public static MdsMsgTypeMarketQuote MarketQuoteDouble2MdsMsgTypeMarketQuote(MarketQuoteQ item)
        {
            return new MdsMsgTypeMarketQuote
            {
                Amount = item.Amount,
                Ask1 = (long)Math.Round(item.Ask1 * PRICE_MULTIPLIER_DOUBLE),
                Ask2 = (long)Math.Round(item.Ask2 * PRICE_MULTIPLIER_DOUBLE),
                Ask3 = (long)Math.Round(item.Ask3 * PRICE_MULTIPLIER_DOUBLE),
                Ask4 = (long)Math.Round(item.Ask4 * PRICE_MULTIPLIER_DOUBLE),
                Ask5 = (long)Math.Round(item.Ask5 * PRICE_MULTIPLIER_DOUBLE),
                Bid1 = (long)Math.Round(item.Bid1 * PRICE_MULTIPLIER_DOUBLE),
                Bid2 = (long)Math.Round(item.Bid2 * PRICE_MULTIPLIER_DOUBLE),
                Bid3 = (long)Math.Round(item.Bid3 * PRICE_MULTIPLIER_DOUBLE),
                Bid4 = (long)Math.Round(item.Bid4 * PRICE_MULTIPLIER_DOUBLE),
                Bid5 = (long)Math.Round(item.Bid5 * PRICE_MULTIPLIER_DOUBLE),
                AskSize1 = item.AskSize1,
                AskSize2 = item.AskSize2,
                AskSize3 = item.AskSize3,
                AskSize4 = item.AskSize4,
                AskSize5 = item.AskSize5,
                BidSize1 = item.BidSize1,
                BidSize2 = item.BidSize2,
                BidSize3 = item.BidSize3,
                BidSize4 = item.BidSize4,
                BidSize5 = item.BidSize5,
                Date = item.Date,
                High = (long)Math.Round(item.High * PRICE_MULTIPLIER_DOUBLE),
                Last = (long)Math.Round(item.Last * PRICE_MULTIPLIER_DOUBLE),
                Low = (long)Math.Round(item.Low * PRICE_MULTIPLIER_DOUBLE),
                Open = (long)Math.Round(item.Open * PRICE_MULTIPLIER_DOUBLE),
                Time = item.Time,
                Timestamp = item.Timestamp,
                Volume = item.Volume,
                OpenInterest = item.OpenInterest,
                PrevClose = (long)Math.Round(item.PrevClose * PRICE_MULTIPLIER_DOUBLE),
                ProductId = item.ProductId,
                StatusDesc = item.StatusDesc,
            };
        }

        /// <summary>
        /// Reverses the scaling, so 31416 becomes 3.1416. Arguments go to the MarketQuoteQ
        /// constructor by position, running from level 5 down to level 1 for asks and then bids, so
        /// their order must match that constructor.
        /// </summary>
        public static MarketQuoteQ MdsMsgTypeMarketQuote2MarketQuoteDouble(MdsMsgTypeMarketQuote item)
        {
            return new MarketQuoteQ(item.StatusDesc, item.Amount, item.OpenInterest,
                item.Volume, item.Timestamp, item.PrevClose / PRICE_MULTIPLIER_DOUBLE,
                item.Last / PRICE_MULTIPLIER_DOUBLE, item.Low / PRICE_MULTIPLIER_DOUBLE,
                item.High / PRICE_MULTIPLIER_DOUBLE, item.Open / PRICE_MULTIPLIER_DOUBLE,
                item.Ask5 / PRICE_MULTIPLIER_DOUBLE, item.AskSize5, item.Ask4 / PRICE_MULTIPLIER_DOUBLE,
                item.AskSize4, item.Ask3 / PRICE_MULTIPLIER_DOUBLE,
                item.AskSize3, item.Ask2 / PRICE_MULTIPLIER_DOUBLE, item.AskSize2, item.Ask1 / PRICE_MULTIPLIER_DOUBLE,
                item.AskSize1, item.Bid5 / PRICE_MULTIPLIER_DOUBLE, item.BidSize5,
                item.Bid4 / PRICE_MULTIPLIER_DOUBLE, item.BidSize4, item.Bid3 / PRICE_MULTIPLIER_DOUBLE,
                item.BidSize3, item.Bid2 / PRICE_MULTIPLIER_DOUBLE, item.BidSize2,
                item.Bid1 / PRICE_MULTIPLIER_DOUBLE, item.BidSize1, item.Time, item.Date, item.ProductId);
        }

        /// <summary>
        /// Scales top-of-book prices, including the settle price, back to doubles. Traded value,
        /// volume, sizes and open interest are passed through as they are.
        /// </summary>
        public static TopOfBookQ MdsMsgTypeTopOfBook2TopOfBookDouble(MdsMsgTypeTopOfBook item)
        {
            return new TopOfBookQ(item.StatusDesc, item.TotalValueTraded, item.TotalVolumeTraded,
                item.OpenInterest, item.Timestamp, item.SettlePx / PRICE_MULTIPLIER_DOUBLE,
                item.PrevClose / PRICE_MULTIPLIER_DOUBLE, item.Last / PRICE_MULTIPLIER_DOUBLE,
                item.Low / PRICE_MULTIPLIER_DOUBLE, item.High / PRICE_MULTIPLIER_DOUBLE,
                item.Open / PRICE_MULTIPLIER_DOUBLE, item.AskPx / PRICE_MULTIPLIER_DOUBLE, item.AskSize,
                item.BidPx / PRICE_MULTIPLIER_DOUBLE, item.BidSize, item.Time, item.Date, item.ProductId);
        }
    }
}
