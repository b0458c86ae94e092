/*
 * Tests the option pricing in GreeksVolsCache and CalcGreeksQlnet against groups that TestData
 * loads into the static caches. Each test builds quotes with TestData.Quote and checks a price, a
 * vol, the greeks or an error code. The tests change shared static data such as MarketDataCache
 * and StaticData.LastRefDataDict. They put back what they change, so later tests in the same
 * collection see the loaded data.
 */
using System;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using Xunit;

namespace OmmBase.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection one after another, which keeps these tests
    /// from racing other classes over the static caches.
    /// </summary>
    [Collection(StaticCollection.Name)]
    public class GreeksTests
    {
        /// <summary>
        /// A static constructor runs once before the first test. In GreeksAtAVolAreSane, GAM2
        /// options serve as the American put and GBW2 options as the approximation compared with
        /// it.
        /// </summary>
        static GreeksTests()
        {
            TestData.LoadGroup("GEU", "GEU2", 0);
            TestData.LoadGroup("GAM", "GAM2", 1, pricingModel: 1);
            TestData.LoadGroup("GBW", "GBW2", 1);
        }

        public GreeksTests()
        {
            // set for each test: the fake market data engine may have quoted them since
            MarketDataCache.AddOrUpdate(TestData.Quote("GEU2", 3999, 4001));
            MarketDataCache.AddOrUpdate(TestData.Quote("GAM2", 3999, 4001));
            MarketDataCache.AddOrUpdate(TestData.Quote("GBW2", 3999, 4001));
        }

        [Theory]
        [InlineData("GEU2", 'C', 4200)]
        [InlineData("GAM2", 'P', 4400)]
        [InlineData("GBW2", 'P', 4200)]
        public void ImpliedVolRecoversTheVolThatPricedTheOption(string future, char callOrPut, double strike)
        {
            // The option is priced at vol 0.25 with an empty bid and ask. That price is then
            // quoted as both bid and ask and solved back to a vol, which must come out as 0.25 to
            // three decimals.
            var productId = TestData.Option(future, callOrPut, strike);
            var price = GreeksVolsCache.CalcGreeks(TestData.Quote(productId, 0, 0), 0.25, GreeksOutputType.Price).Price;

            var result = GreeksVolsCache.CalcGreeks(TestData.Quote(productId, price, price), 0, GreeksOutputType.Vol);

            Assert.True(GreeksResultErrorCode.NoError == result.ErrorCode, result.ErrorDetail);
            Assert.Equal(0.25, result.Vol, 3);
            Assert.Equal(price, result.Price, 2);
            // The group name is the first three characters of the future, so "GEU2"[..3] gives
            // "GEU".
            Assert.Equal((productId, future[..3], TestData.Maturity, strike), (result.ProductId, result.ProductGroupName, result.Maturity, result.Strike));
        }

        [Fact]
        public void GreeksAtAVolAreSane()
        {
            var call = GreeksVolsCache.CalcGreeks(TestData.Quote(TestData.Option("GEU2", 'C', 4000), 0, 0), 0.2, GreeksOutputType.Greeks);
            Assert.Equal(GreeksResultErrorCode.NoError, call.ErrorCode);
            // This call is at the money, struck at 4000 with the future quoted 3999/4001, and is
            // priced at vol 0.2.
            Assert.InRange(call.Price, 300, 600);
            Assert.InRange(call.Delta, 0.0, 1.0);
            Assert.True(call.Gamma > 0 && call.Vega > 0 && call.Theta < 0 && call.Rho > 0);

            var americanPut = GreeksVolsCache.CalcGreeks(TestData.Quote(TestData.Option("GAM2", 'P', 4000), 0, 0), 0.2, GreeksOutputType.Greeks);
            Assert.Equal(GreeksResultErrorCode.NoError, americanPut.ErrorCode);
            Assert.InRange(americanPut.Delta, -1.0, 0.0);
            // Theta is not checked for the American put, only the signs of delta, gamma, vega and
            // rho.
            Assert.True(americanPut.Gamma > 0 && americanPut.Vega > 0 && americanPut.Rho < 0);

            var approximated = GreeksVolsCache.CalcGreeks(TestData.Quote(TestData.Option("GBW2", 'P', 4000), 0, 0), 0.2, GreeksOutputType.Greeks);
            Assert.True(GreeksResultErrorCode.NoError == approximated.ErrorCode, approximated.ErrorDetail);
            // The approximated put must price within 2% of the American put with the same strike
            // and vol.
            Assert.InRange(approximated.Price, americanPut.Price * 0.98, americanPut.Price * 1.02);
            Assert.InRange(approximated.Delta, -1.0, 0.0);
        }

        [Fact]
        public void UnderlyingPriceIsDividedByTheMultiplier()
        {
            var quote = TestData.Quote("F1", 3999, 4001, 4003);
            // The mid is (3999 + 4001) / 2 = 4000, and the multiplier 2 gives 2000. The weighted
            // value 2000.75 is 4001.5 before the division, which lies halfway between the 4000 mid
            // and the third price, 4003.
            Assert.Equal(2000.0, OptionParameterUtil.GetPriceFromPricingType(quote, PricingType.MID, 0, 2));
            Assert.Equal(2000.75, OptionParameterUtil.GetPriceFromPricingType(quote, PricingType.WEIGHTED, 0.5, 2));
        }

        [Fact]
        public void MissingDataGivesItsErrorCode()
        {
            Assert.Equal(GreeksResultErrorCode.NoOptionParameter,
                GreeksVolsCache.CalcGreeks(TestData.Quote("UNKNOWN", 1, 2), 0.2, GreeksOutputType.Price).ErrorCode);

            var productId = TestData.Option("GEU2", 'C', 3600);
            // The ref data is taken out only for this check and is put back in the finally block,
            // so a failed assertion still leaves it in place for other tests.
            StaticData.LastRefDataDict.TryRemove(productId, out var refData);
            try
            {
                Assert.Equal(GreeksResultErrorCode.NoRefData, GreeksVolsCache.CalcGreeks(TestData.Quote(productId, 1, 2), 0.2, GreeksOutputType.Price).ErrorCode);
            }
            finally
            {
                StaticData.LastRefDataDict[productId] = refData;
            }

            // GNQ2 is not among the futures the constructor quotes, so its options have parameters
            // and ref data but no underlying price.
            TestData.LoadGroup("GNQ", "GNQ2", 0);
            Assert.Equal(GreeksResultErrorCode.NoUnderlyingPrice,
                GreeksVolsCache.CalcGreeks(TestData.Quote(TestData.Option("GNQ2", 'C', 4000), 1, 2), 0.2, GreeksOutputType.Price).ErrorCode);
        }

        [Fact]
        public void PriceBelowIntrinsicGivesQuantLibException()
        {
            // No vol can reproduce an option price under intrinsic value. The failure comes back
            // as a QuantLibException code with a detail message, and the call does not throw.
            var result = CalcGreeksQlnet.Calc(0, 0, true, 5000, 4000, 0, 0.02, 0, DateTime.Today.AddYears(1), 0, DateTime.Today, 150, 1, GreeksOutputType.Vol);
            Assert.Equal(GreeksResultErrorCode.QuantLibException, result.ErrorCode);
            Assert.False(string.IsNullOrEmpty(result.ErrorDetail));
        }
    }
}
