// Stand-in for the OMM gateway (REST, with its vol fitting), the OMM trading server and the market data server:
// it serves the data files under data/ and keeps what it is sent in memory. Binds 127.0.0.1 only.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;

namespace OmmServer
{
    public class StubUser
    {
        public string groupName { get; set; }
        public string userName { get; set; }
        public string password { get; set; }
        public short groupId { get; set; }
        public int userId { get; set; }
    }

    public class OmmStubServer : IDisposable
    {
        private RestGateway _rest;
        private TradingServer _trading;
        private MarketDataServer _marketData;

        public OmmStubServer(string dataFolder = null)
        {
            dataFolder ??= Path.Combine(AppContext.BaseDirectory, "data");
            T Read<T>(string name) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(dataFolder, name)));
            Users = Read<List<StubUser>>("users.json");
            RefData = Read<List<RefData>>("refdata.json");
            Underlyings = Read<List<QueryOptionUnderlyingsResponse>>("underlyings.json");
            OptionParameters = Read<List<OptionParameter>>("optionparameters.json").ToDictionary(c => (int) c.groupId);
            foreach (var quote in Read<List<MarketQuoteQ>>("quotes.json")) Quotes[quote.ProductId] = quote;
        }

        public List<StubUser> Users { get; }
        public List<RefData> RefData { get; }
        public List<QueryOptionUnderlyingsResponse> Underlyings { get; }
        public Dictionary<int, OptionParameter> OptionParameters { get; }
        public ConcurrentDictionary<string, MarketQuoteQ> Quotes { get; } = new ConcurrentDictionary<string, MarketQuoteQ>();

        // what the trading server holds, by groupId; locked on the server object
        public Dictionary<int, List<NewSingleOrder>> Orders { get; } = new Dictionary<int, List<NewSingleOrder>>();
        public Dictionary<int, List<ExecutionReport2>> Trades { get; } = new Dictionary<int, List<ExecutionReport2>>();
        public Dictionary<int, Dictionary<int, Portfolio>> PortfolioData { get; } = new Dictionary<int, Dictionary<int, Portfolio>>();

        public int RestPort { get; private set; }
        public int TradingPort { get; private set; }
        public int MarketDataPort { get; private set; }

        /// <summary>Starts the three servers; a port of 0 takes a free one.</summary>
        public void Start(int restPort = 0, int tradingPort = 0, int marketDataPort = 0, string prefix = "omm")
        {
            RestPort = restPort == 0 ? FreePort() : restPort;
            _rest = new RestGateway(this, RestPort, prefix);
            _trading = new TradingServer(this, tradingPort);
            TradingPort = _trading.Port;
            _marketData = new MarketDataServer(this, marketDataPort);
            MarketDataPort = _marketData.Port;
        }

        public void Stop()
        {
            _rest?.Stop();
            _trading?.Stop();
            _marketData?.Stop();
        }

        public void Dispose() => Stop();

        public string PortfolioName(int portfolioId) => _rest.PortfolioName(portfolioId);

        public RefData FindRefData(string productId) => RefData.FirstOrDefault(c => c.productId == productId);

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
