using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using OmmBase.BaseServices;
using OmmBase.RunningEnv;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels.Models.Omm;
using OmmServer;
using Xunit;

namespace OmmBase.Tests
{
    // the library keeps its caches and connections in statics and singletons
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StaticCollection : ICollectionFixture<StubServerFixture>
    {
        public const string Name = "Library statics";
    }

    /// <summary>The OMM stand-in on free ports, with the library's server settings pointed at it.</summary>
    public class StubServerFixture : IDisposable
    {
        public const string Group = "desk", User = "trader", Password = "trader123";

        public StubServerFixture()
        {
            Server.Start();
            ServerAddrEnvs.RestfulAddrPrefix = "http://";
            ServerAddrEnvs.RestfulPrefix = "omm";
            ServerAddrEnvs.RestfulServerAddr = new ServerIpAndPort {IpAddress = "127.0.0.1", Port = Server.RestPort};
            ServerAddrEnvs.TradingServerAddr = new ServerIpAndPort {IpAddress = "127.0.0.1", Port = Server.TradingPort};
            ServerAddrEnvs.MarketServerAddr = new ServerIpAndPort {IpAddress = "127.0.0.1", Port = Server.MarketDataPort};
        }

        public OmmStubServer Server { get; } = new OmmStubServer();

        public async Task LoginAsync()
        {
            if (OmmTcpCommService.Instance.IsLogined != 1)
                Assert.True(await MyAccount.Instance.LoginAsync(Group, User, Password));
        }

        /// <summary>Reference data, option underlyings and option parameters loaded as the library's caller loads them.</summary>
        public async Task LoadStaticDataAsync()
        {
            await LoginAsync();
            var groupId = (int) MyAccount.Instance.AccountLogonResponse.GroupId;
            var refData = (await new QueryRefData().GetRestfulContentAsync(new QueryRefDataRequest {groupId = groupId})).Model;
            StaticData.LastDayInt = refData.Max(c => c.tradeDate);
            StaticData.RefData[StaticData.LastDayInt] = refData.Where(c => c.tradeDate == StaticData.LastDayInt).ToList();
            foreach (var item in StaticData.LastRefData) StaticData.LastRefDataDict[item.productId] = item;
            var underlyings = (await new QueryOptionUnderlyings().GetRestfulContentAsync(new QueryOptionUnderlyingsRequest {groupId = groupId, tradeDate = StaticData.LastDayInt})).Model;
            StaticData.Underlyings[StaticData.LastDayInt] = underlyings;
            var optionParameter = (await new QueryOptionParameterByGroupId().GetRestfulContentAsync(new OmmModels.Models.Customized.QueryOptionParameterByGroupIdRequest {groupId = groupId})).Model;
            foreach (var productGroup in StaticData.LastProductGroup)
            {
                foreach (var underlying in productGroup.underlyings)
                {
                    StaticData.OptionUnderlyingMapping[underlying] = productGroup.productGroupName;
                    LocalUserData.OptionParameters[underlying] = optionParameter;
                }

                OptionParameterUtil.UpdateDetail(productGroup.productGroupName, productGroup.underlyings, optionParameter);
            }

            OptionParameterUtil.IsInited = true;
        }

        public static async Task WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                await Task.Delay(100);
            }
        }

        public void Dispose() => Server.Stop();
    }
}
