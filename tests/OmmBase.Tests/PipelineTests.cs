/*
 * Runs the client's background pipeline end to end through OmmMessageBusService. Quotes put on the
 * bus drive the greeks caches, the fake market data engine stands in for the server, warnings
 * reach LogCache, and the diagnostics rows report the connection state. The bus and the caches are
 * static and shared, so each test subscribes to bus events only inside try blocks and unsubscribes
 * in finally. Results that arrive later are awaited with StubServerFixture.WaitFor or with bounded
 * retry loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using OmmBase.BaseServices.Debugging;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmBase.Services;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using Xunit;

namespace OmmBase.Tests
{
    [Collection(StaticCollection.Name)]
    public class PipelineTests
    {
        /// <summary>
        /// Only the diagnostics test uses the fixture, to load static data through the stub
        /// servers.
        /// </summary>
        private readonly StubServerFixture _fixture;

        public PipelineTests(StubServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The message goes straight onto the bus as an object, so header fields such as length and
        /// ids stay at their defaults.
        /// </summary>
        private static OmmProtocol QuoteMessage(string productId, double bid, double ask) => new OmmProtocol
        {
            StartOfMessage = 2, MessageType = (byte) OmmProtocol.MessageTypeEnum.MdsMsgTypeMarketQuote,
            MessageBody = PriceMultiplier.MarketQuoteDouble2MdsMsgTypeMarketQuote(TestData.Quote(productId, bid, ask))
        };

        [Fact]
        public async Task PricingUnderlyingQuoteOnTheBusUpdatesMarketGreeks()
        {
            TestData.LoadGroup("GTK", "GTK2", 0);
            MarketDataCache.AddOrUpdate(TestData.Quote("GTK2", 4000, 4000));
            // Trade and position vols are set to 0.3 for GTK2-C-4400, so trade and position greeks
            // are also calculated for that option.
            GreeksVolsCache.TradeVols["GTK2-C-4400"] = GreeksVolsCache.PositionVols["GTK2-C-4400"] = 0.3;
            foreach (var strike in TestData.Strikes)
            foreach (var callOrPut in new[] {'C', 'P'})
            {
                var option = TestData.Option("GTK2", callOrPut, strike);
                if (option == "GTK2-C-3600") continue; // an option with no quote yet does not stop the others
                // Each option is quoted with bid and ask equal to its price at vol 0.3, so its
                // market implied vol should come out as 0.3.
                var price = GreeksVolsCache.CalcGreeks(TestData.Quote(option, 0, 0), 0.3, GreeksOutputType.Price).Price;
                MarketDataCache.AddOrUpdate(TestData.Quote(option, price, price));
            }

            PriceAndGreeks updated = null, failed = null;
            // The right side of each ??= is null unless the event matches, so the two variables
            // keep only the first matching market update and the first failed position update for
            // GTK2-C-4400.
            void OnGreeks(object sender, GreeksUpdateArgs e)
            {
                if (e.PriceAndGreeks.ProductId != "GTK2-C-4400") return;
                updated ??= e.GreeksType == GreeksType.Market ? e.PriceAndGreeks : null;
                failed ??= e.GreeksType == GreeksType.Position && e.PriceAndGreeks.ErrorCode != GreeksResultErrorCode.NoError ? e.PriceAndGreeks : null;
            }

            OmmMessageBusService.Instance.GreeksUpdated += OnGreeks;
            try
            {
                TaskBackgroundService.StartGreeksUpdate();
                // as a feed does, the quote comes again until the task, once started, has priced it
                for (var i = 0; updated == null && i < 40; i++)
                {
                    OmmMessageBusService.Instance.InsertMessage(QuoteMessage("GTK2", 3999, 4001));
                    await Task.Delay(500);
                }

                Assert.NotNull(updated);
                Assert.Equal(0.3, updated.Vol, 3);
                Assert.Equal(0.3, GreeksVolsCache.MarketGreeks["GTK2-C-4400"].Vol, 3);
                // GTK2-P-3600 is also checked to show that pricing goes past the unquoted
                // GTK2-C-3600.
                Assert.Equal(0.3, GreeksVolsCache.MarketVols["GTK2-P-3600"], 3);
                Assert.True(GreeksVolsCache.TradeGreeks.ContainsKey("GTK2-C-4400") && GreeksVolsCache.PositionGreeks.ContainsKey("GTK2-C-4400"));

                // a failed calculation removes what was cached instead of overwriting it
                OptionParameterUtil.GetProductGroupOptParamByProductGroupNameAndMaturity("GTK", TestData.Maturity).Multiplier = 0;
                OmmMessageBusService.Instance.InsertMessage(QuoteMessage("GTK2", 3999, 4001));
                await StubServerFixture.WaitFor(() => failed != null);
            }
            finally
            {
                OmmMessageBusService.Instance.GreeksUpdated -= OnGreeks;
            }

            Assert.Equal(GreeksResultErrorCode.MultiplierError, failed.ErrorCode);
            Assert.False(GreeksVolsCache.MarketGreeks.ContainsKey("GTK2-C-4400") || GreeksVolsCache.MarketVols.ContainsKey("GTK2-C-4400"));
            Assert.False(GreeksVolsCache.TradeGreeks.ContainsKey("GTK2-C-4400") || GreeksVolsCache.PositionGreeks.ContainsKey("GTK2-C-4400"));
        }

        [Fact]
        public void UnderlyingGreeksOfAGroupAndMaturity()
        {
            // The option parameter that LoadGroup returns is passed to UpdateDetail again, and the
            // count must stay at 10 without doubling.
            var optionParameter = TestData.LoadGroup("GUG", "GUG2", 0);
            // parameters read again, as on a refresh, list each option once
            OptionParameterUtil.UpdateDetail("GUG", new List<string> {"GUG2"}, optionParameter);
            Assert.Equal(10, OptionParameterUtil.GetSymbolsNeedToBeCalcByPricingUnderlying("GUG2").Count);
            Assert.Single(OptionParameterUtil.AllOptionParameterDetail, c => c.FutureSymbol == "GUG2");
            MarketDataCache.AddOrUpdate(TestData.Quote("GUG2", 3999, 4001));
            // Only one option has cached market greeks, so GetUnderlyingGreeks must return exactly
            // one non-null entry, at the same index as that option.
            GreeksVolsCache.MarketGreeks["GUG2-P-3800"] = GreeksVolsCache.CalcGreeks(TestData.Quote("GUG2-P-3800", 0, 0), 0.2, GreeksOutputType.Greeks);

            var (options, greeks) = GreeksVolsCache.GetUnderlyingGreeks("GUG", TestData.Maturity);
            Assert.Equal(10, options.Count);
            Assert.All(options, o => Assert.Equal("GUG2", o.underlying));
            Assert.Equal(options.Count, greeks.Count);
            var index = options.FindIndex(o => o.productId == "GUG2-P-3800");
            Assert.Equal("GUG2-P-3800", greeks[index].ProductId);
            Assert.Equal(1, greeks.Count(g => g != null));

            // An unknown group, or a maturity one past the loaded one, gives a pair of nulls.
            Assert.Equal((null, null), GreeksVolsCache.GetUnderlyingGreeks("NOGROUP", TestData.Maturity));
            Assert.Equal((null, null), GreeksVolsCache.GetUnderlyingGreeks("GUG", TestData.Maturity + 1));
        }

        [Fact]
        public async Task FakeMarketDataEngineQuotesInsteadOfTheServer()
        {
            TestData.LoadGroup("GFK", "GFK2", 0);
            // The switch is cleared first, so the assertion after Start shows that Start sets it.
            ClientSwitches.FakeMarketEngine = false;
            var engine = FakeMarketDataEngine.Instance;
            // The engine never quotes "REALONLY". The handler matches the message by reference to
            // learn when the bus has dispatched it.
            OmmProtocol real = QuoteMessage("REALONLY", 1, 2), processed = null;
            void OnMessage(object sender, OmmProtocol e) => processed ??= ReferenceEquals(e, real) ? e : null;
            OmmMessageBusService.Instance.MessageArrived += OnMessage;
            try
            {
                engine.Start();
                Assert.True(ClientSwitches.FakeMarketEngine);
                await StubServerFixture.WaitFor(() => MarketDataCache.GetQuote("GFK2-C-4000")?.StatusDesc == "FAKE");
                var fake = MarketDataCache.GetQuote("GFK2-C-4000");
                // Integer division of Time by 10000 must give the hour of Timestamp, so 143015 /
                // 10000 gives 14.
                Assert.Equal(DateTime.FromFileTime(fake.Timestamp).Hour, fake.Time / 10000);

                OmmMessageBusService.Instance.InsertMessage(real);
                await StubServerFixture.WaitFor(() => processed != null);
                // While the fake engine runs, a real quote reaches MessageArrived but is not
                // written to MarketDataCache.
                Assert.Null(MarketDataCache.GetQuote("REALONLY"));
            }
            finally
            {
                OmmMessageBusService.Instance.MessageArrived -= OnMessage;
                engine.Stop();
            }

            Assert.False(ClientSwitches.FakeMarketEngine);
            // The first wait lets a loop that was still running finish. After that, the cached
            // quote must stay the same object for two seconds.
            await Task.Delay(1500);
            var last = MarketDataCache.GetQuote("GFK2-C-4000");
            await Task.Delay(2000);
            Assert.Same(last, MarketDataCache.GetQuote("GFK2-C-4000"));

            // a start right after a stop, while the stopped loop still sleeps, leaves one loop running
            var quotes = 0;
            void OnQuote(object sender, MarketQuoteQ e) => quotes += e.ProductId == "GFK2-C-4000" ? 1 : 0;
            engine.Start();
            engine.Stop();
            engine.Start();
            OmmMessageBusService.Instance.QuoteArrived += OnQuote;
            await Task.Delay(3000);
            OmmMessageBusService.Instance.QuoteArrived -= OnQuote;
            engine.Stop();
            Assert.InRange(quotes, 1, 3);
        }

        [Fact]
        public async Task WarningsReachTheLogCache()
        {
            // NLog is configured and the log cache task started, and the flags are then cleared so
            // that IsWarnExist reflects only this warning.
            NLogUtil.LogConfig();
            TaskBackgroundService.StartLogCache();
            LogCache.ResetStatus();
            LogEventInfo added = null;
            void OnLogs(object sender, LogEventInfo e) => added ??= e.Message == "pipeline test warning" ? e : null;
            LogCache.LogsAdded += OnLogs;
            try
            {
                LogManager.GetLogger("PipelineTests").Warn("pipeline test warning");
                // The warning flag is checked at once, while the LogsAdded event is awaited with
                // WaitFor.
                Assert.True(LogCache.IsWarnExist);
                await StubServerFixture.WaitFor(() => added != null);
            }
            finally
            {
                LogCache.LogsAdded -= OnLogs;
            }

            Assert.Equal(LogLevel.Warn, added.Level);
            Assert.Contains(added, LogCache.Cache);
            LogCache.ResetStatus();
            Assert.False(LogCache.IsWarnExist || LogCache.IsErrorExist);
        }

        [Fact]
        public async Task DiagnosticsListAccountStaticDataAndTcpRows()
        {
            // Static data is loaded through the fixture's stub servers, which fills the account,
            // static data and TCP rows.
            await _fixture.LoadStaticDataAsync();

            // Rows are keyed as "Category/Name", for example "AccountInfo/GroupName".
            var rows = DebuggingDataInfoUtil.GetInfoData().ToDictionary(c => c.Category + "/" + c.Name, c => c.Value);
            Assert.Equal(StubServerFixture.Group, rows["AccountInfo/GroupName"]);
            Assert.Equal("SessionActive", rows["AccountInfo/UserAccount"]);
            Assert.Equal("OK", rows["StaticData/Status"]);
            Assert.Equal(StaticData.LastDayInt.ToString(), rows["StaticData/LatestDate"]);
            Assert.Equal("True", rows["TCPConnections/IsLogined"]);
            Assert.Equal("True", rows["MD_TCPConnections/Connected"]);
            Assert.Equal("OK", rows["TCPThreads/ACCOUNT"]);
        }
    }
}
