/*
 * Exercises the REST request classes against the OmmStubServer started by the shared fixture. Each
 * request object's GetRestfulContentAsync is awaited, its Success flag checked, and its Model
 * compared with what an earlier add or upsert in the same test wrote. Several tests create an
 * entity, read it back, change or delete it, then read again to see the effect. Some go through
 * RestfulDataUtil and VolsUtil, which are used only after the fixture has logged in or loaded
 * static data. Because all tests share one server, ids are taken from the create responses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OmmBase.BaseServices;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using Xunit;

namespace OmmBase.Tests
{
    [Collection(StaticCollection.Name)]
    public class RestTests
    {
        /// <summary>
        /// The one StubServerFixture shared by the collection, used here to log in and load static
        /// data.
        /// </summary>
        private readonly StubServerFixture _fixture;

        public RestTests(StubServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Unwraps a REST call that must succeed. On failure the response's ErrorMsg becomes the
        /// assertion message; otherwise only the Model is returned to the test.
        /// </summary>
        private static async Task<T> Ok<T>(ValueTask<RestfulResponseMsg<T>> call)
        {
            var response = await call;
            Assert.True(response.Success, response.ErrorMsg);
            return response.Model;
        }

        [Fact]
        public async Task Funds()
        {
            var fund = await Ok(new AddFund().GetRestfulContentAsync(new FundProduct {fundName = "alpha", groupId = 7}));
            Assert.True(fund.fundId > 0);
            Assert.Equal("alpha", (await Ok(new QueryFundByFundId().GetRestfulContentAsync(new QueryFundByFundIdRequest {fundId = fund.fundId}))).fundName);
            // Single requires that group 7 holds exactly this one fund at this point.
            Assert.Single(await Ok(new QueryFundsByGroupId().GetRestfulContentAsync(new QueryFundsByGroupIdRequest {groupId = 7})));
            Assert.Equal(fund.fundId, (await Ok(new DeleteFund().GetRestfulContentAsync(new DeleteFundRequest {fundId = fund.fundId}))).fundId);

            // After deletion the same lookup must come back unsuccessful with a non-empty
            // ErrorMsg, so it is awaited directly instead of through Ok.
            var missing = await new QueryFundByFundId().GetRestfulContentAsync(new QueryFundByFundIdRequest {fundId = fund.fundId});
            Assert.False(missing.Success);
            Assert.False(string.IsNullOrEmpty(missing.ErrorMsg));
        }

        [Fact]
        public async Task Portfolios()
        {
            // Logs in before the RestfulDataUtil calls below, which, unlike the request objects,
            // are given no group id.
            await _fixture.LoginAsync();
            var portfolio = await Ok(new AddPortfolio().GetRestfulContentAsync(new Portfolio {portfolioName = "book", fundId = 3, groupId = 1}));
            Assert.Equal("book", (await Ok(new QueryPortfolioByPortfolioId().GetRestfulContentAsync(new QueryPortfolioByPortfolioIdRequest {portfolioId = portfolio.portfolioId}))).portfolioName);
            Assert.Contains(await Ok(new QueryPortfoliosByFundId().GetRestfulContentAsync(new QueryPortfoliosByFundIdRequest {fundId = 3})), p => p.portfolioId == portfolio.portfolioId);
            Assert.Contains(await RestfulDataUtil.QueryPortfoliosByGroupId(), p => p.portfolioId == portfolio.portfolioId);

            await Ok(new DeletePortfolio().GetRestfulContentAsync(new DeletePortfolioRequest {portfolioId = portfolio.portfolioId}));
            Assert.DoesNotContain(await RestfulDataUtil.QueryPortfoliosByGroupId(), p => p.portfolioId == portfolio.portfolioId);
        }

        [Fact]
        public async Task PortfolioDefaultAccounts()
        {
            // Three upsert routes write to group 5. The single one sets portfolio 1 to account 10,
            // and the list one sets portfolio 2 to account 20. The grouped variant then moves
            // portfolio 1 to 11 and echoes back the one entry it was sent.
            await Ok(new UpsertPortfolioDefaultAccount().GetRestfulContentAsync(new PortfolioDefaultAccount {groupId = 5, portfolioId = 1, accountId = 10}));
            await Ok(new UpsertPortfolioDefaultAccounts().GetRestfulContentAsync(new List<PortfolioDefaultAccount> {new PortfolioDefaultAccount {groupId = 5, portfolioId = 2, accountId = 20}}));
            var answer = await Ok(new UpsertPortfolioDefaultAccount2().GetRestfulContentAsync(new PortfolioDefaultAccountsRequest
            {
                groupId = 5, portfolioDefaultAccounts = new List<PortfolioDefaultAccount> {new PortfolioDefaultAccount {groupId = 5, portfolioId = 1, accountId = 11}}
            }));
            Assert.Equal(11, answer.portfolioDefaultAccounts.Single().accountId);

            var accounts = await Ok(new QueryPortfolioDefaultAccounts().GetRestfulContentAsync(new QueryPortfolioDefaultAccountsRequest {groupId = 5}));
            // The sorted (portfolio, account) pairs (1,11) and (2,20) show that an upsert replaces
            // the row for its portfolio. They also show that the grouped upsert of portfolio 1
            // leaves portfolio 2 in place.
            Assert.Equal(new[] {(1, 11), (2, 20)}, accounts.Select(a => (a.portfolioId, a.accountId)).OrderBy(a => a));
        }

        [Fact]
        public async Task OptionParameters()
        {
            var parameter = await Ok(new QueryOptionParameterByGroupId().GetRestfulContentAsync(new QueryOptionParameterByGroupIdRequest {groupId = 1}));
            Assert.Equal("FUT3012", parameter.pricingProduct);
            Assert.Equal(20301220, parameter.monthlyParameterList.Single().mo);

            // Toggling instead of setting a fixed value makes the update observable whatever the
            // stored flag was. The update answers with the group id, and the next query must
            // return the new flag.
            parameter.calcImplPx = !parameter.calcImplPx;
            Assert.Equal(1, (await Ok(new UpdateOptionParameter().GetRestfulContentAsync(parameter))).groupId);
            var updated = await Ok(new QueryOptionParameterByGroupId().GetRestfulContentAsync(new QueryOptionParameterByGroupIdRequest {groupId = 1}));
            Assert.Equal(parameter.calcImplPx, updated.calcImplPx);
        }

        [Fact]
        public async Task VolModelCurvesAndVols()
        {
            await _fixture.LoginAsync();
            var detail = new OptionParameterDetail {ProductGroupName = "FO", Month = 20301220, FutureSymbol = "FUT3012"};
            // No market vol model exists yet for FO 20301220, so the helper returns null. After
            // the upsert it returns one whose FutureSymbol is FUT3012, a value the upserted
            // VolModel did not carry but the detail passed in does.
            Assert.Null(await RestfulDataUtil.GetVolCurveModel(detail, VolCurveType.Market));
            await Ok(new UpsertVolModel().GetRestfulContentAsync(new VolModel {groupId = 1, productGroupName = "FO", month = 20301220, volCurveType = (int) VolCurveType.Market}));
            Assert.Equal("FUT3012", (await RestfulDataUtil.GetVolCurveModel(detail, VolCurveType.Market)).FutureSymbol);

            await Ok(new UpsertVolCurves().GetRestfulContentAsync(new VolCurve {groupId = 1, volCurveType = (int) VolCurveType.Theo, maturityDate = 20301220, productGroup = "FO"}));
            // Only a Theo curve was upserted, so the lookup must tell curve types apart: Theo is
            // found and Market is null.
            Assert.NotNull(await RestfulDataUtil.QueryVolCurves(20301220, "FO", VolCurveType.Theo));
            Assert.Null(await RestfulDataUtil.QueryVolCurves(20301220, "FO", VolCurveType.Market));

            // Asks the quadratic model with parameters 0.2, 0 and 0.5 for vols on the 3600 to 4400
            // strike grid in steps of 200. The middle strike, 4000, comes back as the first
            // parameter, 0.2, and both outer strikes come back higher.
            var vols = await RestfulDataUtil.QueryVols("FO", 20301220, "quadratic", new List<double> {0.2, 0, 0.5});
            Assert.Equal(new[] {3600.0, 3800, 4000, 4200, 4400}, vols.strikes);
            Assert.Equal(0.2, vols.vols[2], 6);
            Assert.True(vols.vols[0] > vols.vols[2] && vols.vols[4] > vols.vols[2]);
        }

        [Fact]
        public async Task StrategyContainers()
        {
            var container = await Ok(new AddStrategyContainer().GetRestfulContentAsync(new StrategyContainer {containerName = "mm", groupId = 1}));
            // A bare object is sent because this query takes no filter; the new container only has
            // to be among the results.
            Assert.Contains(await Ok(new QueryStrategyContainer().GetRestfulContentAsync(new object())), c => c.containerId == container.containerId);
            Assert.Equal("mm", (await Ok(new QueryStrategyContainerById().GetRestfulContentAsync(new QueryStrategyContainerByIdRequest {containerId = container.containerId}))).containerName);
            await Ok(new DeleteStrategyContainer().GetRestfulContentAsync(new DeleteStrategyContainerRequest {containerId = container.containerId}));
            Assert.False((await new QueryStrategyContainerById().GetRestfulContentAsync(new QueryStrategyContainerByIdRequest {containerId = container.containerId})).Success);
        }

        [Fact]
        public async Task StrategiesStartAndStop()
        {
            // Container 77 appears nowhere else in these tests, so FindAllStrategies for it must
            // return just this strategy.
            var strategy = await Ok(new AddStrategy().GetRestfulContentAsync(new Strategy {containerId = 77}));
            var option = new StrategyOptionRequest {strategyId = strategy.strategyId};
            Assert.Single(await Ok(new FindAllStrategies().GetRestfulContentAsync(new FindAllStrategiesRequest {containerId = 77})));

            // Each lifecycle call answers 1. strategyStatus reads 1 after start and 0 after stop,
            // and reload only has to report at least one.
            Assert.Equal(1, await Ok(new StrategyStart().GetRestfulContentAsync(option)));
            Assert.Equal(1, (await Ok(new FindStrategy().GetRestfulContentAsync(new FindStrategyRequest {strategyId = strategy.strategyId}))).strategyStatus);
            Assert.Equal(1, await Ok(new StrategySuspend().GetRestfulContentAsync(option)));
            Assert.Equal(1, await Ok(new StrategyResume().GetRestfulContentAsync(option)));
            Assert.Equal(1, await Ok(new StrategyStop().GetRestfulContentAsync(option)));
            Assert.Equal(0, (await Ok(new FindStrategy().GetRestfulContentAsync(new FindStrategyRequest {strategyId = strategy.strategyId}))).strategyStatus);
            Assert.True(await Ok(new ReloadStrategies().GetRestfulContentAsync(option)) >= 1);

            Assert.Equal(1, await Ok(new DeleteStrategy().GetRestfulContentAsync(option)));
            // Once the strategy is deleted, starting the same strategy id must be refused.
            Assert.False((await new StrategyStart().GetRestfulContentAsync(option)).Success);
        }

        [Fact]
        public async Task MarketMakingStatusAndTheoPriceAdjust()
        {
            // Each update is read back through the group and underlying query. Single picks out
            // the product that was written, since the query returns a list for the whole
            // underlying.
            await Ok(new UpdateMMStatus().GetRestfulContentAsync(new MarketMakingStatus {groupId = 1, underlying = "FUT3012", productId = "FUT3012-C-4000", status = 1}));
            var statuses = await Ok(new QueryMMStatusByGroupIdAndUnderlying().GetRestfulContentAsync(new QueryMMStatusByGroupIdAndUnderlyingRequest {groupId = 1, underlying = "FUT3012"}));
            Assert.Equal(1, statuses.Single(s => s.productId == "FUT3012-C-4000").status);

            await Ok(new UpdateTheoPxAdj().GetRestfulContentAsync(new TheoPriceAdjust {groupId = 1, underlying = "FUT3012", productId = "FUT3012-P-3800", changeVal = -3}));
            var adjusts = await Ok(new QueryTheoPxAdjByGroupIdAndUnderlying().GetRestfulContentAsync(new QueryTheoPxAdjByGroupIdAndUnderlyingRequest {groupId = 1, underlying = "FUT3012"}));
            Assert.Equal(-3, adjusts.Single(s => s.productId == "FUT3012-P-3800").changeVal);
        }

        [Fact]
        public async Task ReferenceDataUnderlyingsAndMaturities()
        {
            // For trade date 20261210 the reference data holds 11 contracts, 10 of them options on
            // FUT3012. The underlyings and maturities queries must agree: FO lists only FUT3012,
            // with a single maturity of 20301220.
            var refData = await Ok(new QueryRefData().GetRestfulContentAsync(new QueryRefDataRequest {tradeDate = 20261210}));
            Assert.Equal(11, refData.Count);
            Assert.Equal(10, refData.Count(c => c.securityType == SecurityType.OPT && c.underlying == "FUT3012"));

            var underlyings = await Ok(new QueryOptionUnderlyings().GetRestfulContentAsync(new QueryOptionUnderlyingsRequest {tradeDate = 20261210}));
            Assert.Equal(new[] {"FUT3012"}, underlyings.Single().productGroups.Single(g => g.productGroupName == "FO").underlyings);

            var maturities = await Ok(new QueryMaturityDateAndUnderlying().GetRestfulContentAsync(new QueryMaturityDateAndUnderlyingRequest {groupId = 1, productGroupName = "FO"}));
            Assert.Equal(("FUT3012", 20301220), maturities.Select(m => (m.underlying, m.maturityDate)).Single());
        }

        [Fact]
        public async Task VolFitOnTheGreeksTheLibraryComputed()
        {
            // Loads static data as the example client does, feeds every server quote into
            // MarketDataCache, and stores an implied vol for each option in
            // GreeksVolsCache.MarketGreeks. The fitting request built next must then carry five
            // vols over the strikes 3600 to 4400.
            await _fixture.LoadStaticDataAsync();
            foreach (var quote in _fixture.Server.Quotes.Values) MarketDataCache.AddOrUpdate(quote);
            foreach (var option in StaticData.LastRefData.Where(c => c.securityType == SecurityType.OPT))
                GreeksVolsCache.MarketGreeks[option.productId] = GreeksVolsCache.CalcGreeks(MarketDataCache.GetQuote(option.productId), 0, GreeksOutputType.Vol);

            var request = VolsUtil.BuildVolFittingRequestObj("FUT3012", 20301220, "quadratic");
            Assert.Equal(new[] {3600.0, 3800, 4000, 4200, 4400}, request.FullStrikes.OrderBy(k => k));
            Assert.Equal(5, request.Vols.Count);
            var fit = await new Fit().GetRestfulContentAsync(request);

            // A quadratic fit gives three parameters and an r2 above 0.99. Taking F as 4000, the
            // mid of the 3999/4001 FUT3012 quote, x is 0 at 4000, giving 0.22. At 3600, x≈-0.105
            // gives about 0.234; at 4400, x≈0.095 gives about 0.213, so the lower strike's vol is
            // higher.
            Assert.True(fit.r2 > 0.99);
            Assert.Equal(3, fit.Params.Count);
            // the stand-in's quotes are priced on the smile 0.22 - 0.10 x + 0.30 x^2, x = ln(K/F)
            Assert.Equal(0.22, fit.ModelVols[4000], 2);
            Assert.True(fit.ModelVols[3600] > fit.ModelVols[4400]);
        }
    }
}
