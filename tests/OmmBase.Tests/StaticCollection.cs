/*
 * Defines the xUnit collection that runs the test classes sharing the library's statics one at a
 * time. Its fixture starts an OmmStubServer once for that collection and points the library's
 * static server address settings at its ports. Tests receive the fixture through their constructor
 * and use it to log in, load static data and poll for asynchronous results.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using OmmBase.RunningEnv;
using OmmBase.Services.Business;
using OmmServer;
using Xunit;

namespace OmmBase.Tests
{
    // the library keeps its caches and connections in statics and singletons
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class StaticCollection : ICollectionFixture<StubServerFixture>
    {
        /// <summary>
        /// Must match the name in each [Collection] attribute for a class to join this collection
        /// and receive the fixture.
        /// </summary>
        public const string Name = "Library statics";
    }

    /// <summary>The OMM stand-in on free ports, with the library's server settings pointed at it.</summary>
    public class StubServerFixture : IDisposable
    {
        public const string Group = "desk", User = "trader", Password = "trader123";

        public StubServerFixture()
        {
            // Server is already set here because the property initializer runs before the
            // constructor body. The ports are read only after Start.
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
            // Skips the login when the TCP service already reports 1, so tests may call this
            // repeatedly. Otherwise a failed login fails the calling test.
            if (OmmTcpCommService.Instance.IsLogined != 1)
                Assert.True(await MyAccount.Instance.LoginAsync(Group, User, Password));
        }

        /// <summary>Static data loaded as the example client, the library's caller, loads it.</summary>
        public async Task LoadStaticDataAsync()
        {
            await LoginAsync();
            await OmmExample.ExampleClient.LoadStaticDataAsync();
        }

        public static async Task WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The condition is checked before the timeout, so one that holds on the first call
                // returns at once. Otherwise it is polled every 100 ms until the given seconds run
                // out.
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                await Task.Delay(100);
            }
        }

        public void Dispose() => Server.Stop();
    }
}
