using System.IO;
using OmmBase.BaseServices;
using OmmBase.RunningEnv;
using OmmBase.Utils;
using Xunit;

namespace OmmBase.Tests
{
    [Collection(StaticCollection.Name)]
    public class UtilTests
    {
        [Fact]
        public void QuoteGoesToTheProtocolFormAndBack()
        {
            var quote = TestData.Quote("F1", 3999.5, 4000.25, 4000.125);
            quote.Volume = 12;
            quote.High = 0.57;
            var wire = PriceMultiplier.MarketQuoteDouble2MdsMsgTypeMarketQuote(quote);
            Assert.Equal((39995000L, 40002500L, 40001250L, 5700L), (wire.Bid1, wire.Ask1, wire.Last, wire.High));

            var back = PriceMultiplier.MdsMsgTypeMarketQuote2MarketQuoteDouble(wire);
            Assert.Equal(("F1", 3999.5, 4000.25, 4000.125, 10, 12L), (back.ProductId, back.Bid1, back.Ask1, back.Last, back.AskSize1, back.Volume));
        }

        [Fact]
        public void RestfulPathsFollowTheServerSettings()
        {
            var (address, prefix) = (ServerAddrEnvs.RestfulServerAddr, ServerAddrEnvs.RestfulPrefix);
            ServerAddrEnvs.RestfulAddrPrefix = "http://";
            ServerAddrEnvs.RestfulServerAddr = new ServerIpAndPort {IpAddress = "127.0.0.1", Port = 18080};
            ServerAddrEnvs.RestfulPrefix = "gateway";
            try
            {
                Assert.Equal("http://127.0.0.1:18080/gateway/addFund/", RestfulUtils.GetPath("addFund/"));
                Assert.Equal("http://127.0.0.1:18080/fit/", RestfulUtils.GetRootPath("fit/"));
            }
            finally
            {
                (ServerAddrEnvs.RestfulServerAddr, ServerAddrEnvs.RestfulPrefix) = (address, prefix);
            }
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            LocalConfUtil.SerializeObject(new ServerIpAndPort {IpAddress = "127.0.0.1", Port = 9001}, file);

            var read = LocalConfUtil.DeSerializeObject<ServerIpAndPort>(file);
            Assert.Equal(("127.0.0.1", 9001), (read.IpAddress, read.Port));
            Assert.Null(LocalConfUtil.DeSerializeObject<ServerIpAndPort>(file + ".missing"));
            File.Delete(file);
        }
    }
}
