/*
 * Generates random market quotes for the latest trading day's reference data and hands them to the
 * message bus. Start loads and filters the reference rows into the single shared instance, then a
 * background task loops: each pass copies the filtered list, sleeps one second and sends one quote
 * per row. The shared ClientSwitches.FakeMarketEngine flag serves both as Start's "already
 * running" marker and as the stop signal the loop reads before each quote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using OmmBase.RunningEnv;
using OmmBase.Services;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices.Debugging
{
    public class FakeMarketDataEngine
    {
        private FakeMarketDataEngine() { }

        /// <summary>
        /// The private constructor plus Lazy gives exactly one instance, built on first use of
        /// Instance.
        /// </summary>
        private static readonly Lazy<FakeMarketDataEngine> Lazy = new Lazy<FakeMarketDataEngine>(() => new FakeMarketDataEngine());

        public static FakeMarketDataEngine Instance => Lazy.Value;

        private readonly Logger _log = LogManager.GetCurrentClassLogger();
        private readonly Random _random = new Random();
        /// <summary>
        /// InitSymbols writes this and the loop reads it; each pass copies it, so a later
        /// InitSymbols call takes effect on the next pass.
        /// </summary>
        private List<RefData> _filteredRefData;
        private Task _runningThread;

        private void LoadRefData()
        {
            var lastDay = StaticData.LastDayInt;
            var refData = StaticData.RefData[lastDay].ToList();
            InitSymbols(lastDay, refData);
        }
        /// <summary>
        /// Fallbacks that GetFakeMarketData uses when a row's range or lower limit is zero or
        /// negative.
        /// </summary>
        private const int BuyAndSellRangeIfNoData = 10000;
        private const double PriceRangeIfNoData = 100;
        private const double PriceLowerLimitIfNoData = 10;
        private const int BuyAndSellLowerLimitIfNoData = 100;

        /// <summary>
        /// While false, the underlying and buy-limit tests pass for every row, so only a non-empty
        /// productId and a tradeDate equal to lastDay filter rows.
        /// </summary>
        private readonly bool FakeDataMustBaseOnRefDataLimit = false;

        public List<RefData> InitSymbols(int lastDay, List<RefData> refData)
        {
            var tradingList = refData.Where(c => !string.IsNullOrEmpty(c.productId)
                && (!FakeDataMustBaseOnRefDataLimit || !string.IsNullOrEmpty(c.underlying))
                && (!FakeDataMustBaseOnRefDataLimit || c.buyQtyUpperLimit != 0)
                && c.tradeDate == lastDay).ToList();
            return _filteredRefData = tradingList;

        }

        public void Start()
        {
            if (RunningEnv.ClientSwitches.FakeMarketEngine)
                _log.Error("Engine already started!");
            else
            {
                LoadRefData();
                RunningEnv.ClientSwitches.FakeMarketEngine = true;
                // Run compares task ids, so after Stop and then Start only this newest task keeps
                // sending.
                _runningThread = new Task(Run);
                _runningThread.Start();
            }

        }

        public void Stop()
        {
            // Nothing waits for the loop: it returns after the quote in progress or once the
            // current one-second sleep ends.
            RunningEnv.ClientSwitches.FakeMarketEngine = false;
        }

        public MarketQuoteQ GetFakeMarketData(RefData item)
        {
            // With zero limits the range becomes 100 and the lower bound 10, so the ten prices
            // fall in [10, 110).
            var priceRange = item.priceUpperLimit - item.priceLowerLimit;
            if (priceRange <= 0) priceRange = PriceRangeIfNoData;
            var lowerLimit = item.priceLowerLimit;
            if (lowerLimit <= 0) lowerLimit = PriceLowerLimitIfNoData;

            var randomPriceFiveRange = Enumerable.Range(0, 10).Select(_ => _random.NextDouble() * priceRange + lowerLimit).ToList();
            // Ascending order lets the lowest five prices pair with buy sizes and the highest five
            // with sell sizes.
            randomPriceFiveRange.Sort();
            randomPriceFiveRange = randomPriceFiveRange.Select(c => Math.Round(c, 4)).ToList();
            var randomPrice = randomPriceFiveRange.ToArray();
            var buyRange = item.buyQtyUpperLimit - item.buyQtyLowerLimit;
            if (buyRange <= 0) buyRange = BuyAndSellRangeIfNoData;
            var buyLowerLimit = item.buyQtyLowerLimit;
            if (buyLowerLimit <= 0) buyLowerLimit = BuyAndSellLowerLimitIfNoData;

            var sellRange = item.sellQtyUpperLimit - item.sellQtyLowerLimit;
            if (sellRange <= 0) sellRange = BuyAndSellRangeIfNoData;
            var sellLowerLimit = item.sellQtyLowerLimit;
            if (sellLowerLimit <= 0) sellLowerLimit = BuyAndSellLowerLimitIfNoData;

            // Convert.ToInt32 rounds to the nearest integer. Range(5, 5) only sets a count of
            // five, and its values are unused.
            var buySizes = Enumerable.Range(0, 5).Select(_ => _random.NextDouble() * buyRange + buyLowerLimit).Select(Convert.ToInt32).ToList();
            var sellSizes = Enumerable.Range(5, 5).Select(_ => _random.NextDouble() * sellRange + sellLowerLimit).Select(Convert.ToInt32).ToList();
            // The second argument is the buy-size sum times the sum of the five lowest prices plus
            // the sell-size sum times the sum of the five highest. The prices then run from
            // highest to lowest: price[9] pairs with sellSizes[4] down to price[5] with
            // sellSizes[0], then price[4] with buySizes[4] down to price[0] with buySizes[0]. The
            // time of day goes as an integer, so 14:05:09 becomes 140509.
            return new MarketQuoteQ(
            "FAKE", Convert.ToInt64((buySizes.Sum() * randomPrice.Take(5).Sum()) + sellSizes.Sum() * randomPrice.Skip(5).Take(5).Sum()), item.openInterest, buySizes.Sum() + sellSizes.Sum(), DateTime.Now.ToFileTime(), item.prevClose,
                (randomPrice[4] + randomPrice[5]) / 2, randomPrice[0] - _random.NextDouble(), randomPrice[9] + _random.NextDouble(),
                randomPrice[0] + ((randomPrice[9] - randomPrice[0]) * _random.NextDouble()), randomPrice[9], sellSizes[4], randomPrice[8], sellSizes[3],
                randomPrice[7], sellSizes[2], randomPrice[6], sellSizes[1], randomPrice[5], sellSizes[0], randomPrice[4], buySizes[4], randomPrice[3], buySizes[3],
                randomPrice[2], buySizes[2], randomPrice[1], buySizes[1], randomPrice[0], buySizes[0], Convert.ToInt32(DateTime.Now.ToString("HHmmss")),
                Convert.ToInt32(DateTime.Now.ToString("yyMMdd")), item.productId);
        }
        private void Run()
        {
            Thread.CurrentThread.Name = "Fake Market Enging";
            _log.Warn("Fake market engine started!");
            while (true)
            {
                var queue = new Queue<RefData>(_filteredRefData.ToList());
                Thread.Sleep(1000);
                while (true)
                {
                    // Once Start has made a newer task, Task.CurrentId differs from the stored Id,
                    // so an older loop returns here.
                    if (!RunningEnv.ClientSwitches.FakeMarketEngine || Task.CurrentId != _runningThread.Id)
                    {
                        _log.Warn("Fake market engine stopped!");
                        return;
                    }
                    // With an empty filtered list the loop just repeats the sleep and still
                    // honours Stop.
                    if (!queue.Any())
                    {
                        break;
                    }
                    var item = queue.Dequeue();
                    OmmMessageBusService.Instance.FakeMarketDataArrived(GetFakeMarketData(item));
                }
            }
        }
    }
}
