// Stand-in for the OMM gateway (REST, with its vol fitting), the OMM trading server and the market data server.
using System;
using System.Threading;

namespace OmmServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int restPort = 8081, tradingPort = 9001, marketDataPort = 9002;
            var prefix = "omm";
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--rest-port": restPort = int.Parse(args[i + 1]); break;
                    case "--trading-port": tradingPort = int.Parse(args[i + 1]); break;
                    case "--md-port": marketDataPort = int.Parse(args[i + 1]); break;
                    case "--prefix": prefix = args[i + 1]; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }

            using var server = new OmmStubServer();
            server.Start(restPort, tradingPort, marketDataPort, prefix);
            Console.WriteLine($"OMM stand-in on 127.0.0.1: REST {server.RestPort} (/{prefix}/), trading {server.TradingPort}, market data {server.MarketDataPort}");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            stop.Wait();
        }
    }
}
