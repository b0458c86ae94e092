// Example client: does the part of OmmBase's caller (a desk GUI) and nothing more: settings, logging,
// background tasks, login, static data; then prints the market Greeks, a vol fit and the diagnostics.
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OmmBase.BaseServices;
using OmmBase.RunningEnv;
using OmmBase.Services;
using OmmBase.Services.Business;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmExample
{
    public static class ExampleClient
    {
        /// <summary>
        /// Returns 0 on success, 1 when login is refused and 2 when no Market Greeks update comes
        /// within 30 seconds; a bad option or a non-numeric port throws instead of returning a
        /// code.
        /// </summary>
        public static async Task<int> Main(string[] args)
        {
            string server = "127.0.0.1", prefix = "omm", group = "desk", user = "trader", password = "trader123";
            int restPort = 8081, tradingPort = 9001, marketDataPort = 9002;
            // Arguments are read as option and value pairs, and the loop bound drops a trailing
            // option that has no value: with "--server h --user" the loop runs once, so only
            // server is set.
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                var value = args[i + 1];
                switch (args[i])
                {
                    case "--server": server = value; break;
                    case "--rest-port": restPort = int.Parse(value); break;
                    case "--trading-port": tradingPort = int.Parse(value); break;
                    case "--md-port": marketDataPort = int.Parse(value); break;
                    case "--prefix": prefix = value; break;
                    case "--group": group = value; break;
                    case "--user": user = value; break;
                    case "--password": password = value; break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }

            // All three servers share one host and differ only by port; these static settings are
            // filled before any service below is started or called.
            ServerAddrEnvs.RestfulAddrPrefix = "http://";
            ServerAddrEnvs.RestfulPrefix = prefix;
            ServerAddrEnvs.RestfulServerAddr = new ServerIpAndPort {IpAddress = server, Port = restPort};
            ServerAddrEnvs.TradingServerAddr = new ServerIpAndPort {IpAddress = server, Port = tradingPort};
            ServerAddrEnvs.MarketServerAddr = new ServerIpAndPort {IpAddress = server, Port = marketDataPort};

            NLogUtil.LogConfig();
            DebuggingRecv.Instance.MessageRawRegister();
            TaskBackgroundService.StartLogCache();
            TaskBackgroundService.StartQueueHealth();
            TaskBackgroundService.StartGreeksUpdate();

            // The handler is attached before login and the static data load, and the event stays
            // set once signalled, so a Market update that comes during those steps still counts;
            // updates of other Greeks types are ignored.
            var greeksUpdated = new ManualResetEventSlim();
            OmmMessageBusService.Instance.GreeksUpdated += (_, e) =>
            {
                if (e.GreeksType == GreeksType.Market) greeksUpdated.Set();
            };

            // On refusal the session status is printed and Main returns 1 without loading any
            // data.
            if (!await MyAccount.Instance.LoginAsync(group, user, password))
            {
                Console.WriteLine($"Login refused: {OmmTcpCommService.Instance.LastSessionStatus}");
                return 1;
            }

            Console.WriteLine($"Logged in as {user} of {group} (group id {MyAccount.Instance.AccountLogonResponse.GroupId}).");
            // Loading static data reads the logon response's group id, so it can only follow a
            // successful login.
            await LoadStaticDataAsync();
            Console.WriteLine($"Static data of {StaticData.LastDayInt}: {StaticData.LastRefData.Count} products.");

            // Blocks the thread for up to 30 seconds until the first Market Greeks update.
            if (!greeksUpdated.Wait(TimeSpan.FromSeconds(30)))
            {
                Console.WriteLine("No market data came.");
                return 2;
            }

            foreach (var detail in OptionParameterUtil.AllOptionParameterDetail)
            {
                // the Greeks task prices a maturity's options as their quotes come
                var (options, greeks) = GreeksVolsCache.GetUnderlyingGreeks(detail.ProductGroupName, detail.Month);
                // Re-reads the cache every 100 ms until no option's Greeks are null, at most 50
                // times, so one maturity waits about 5 seconds at most; Thread.Sleep blocks the
                // thread inside this async method.
                for (var wait = 0; wait < 50 && greeks.Any(g => g == null); wait++)
                {
                    Thread.Sleep(100);
                    (options, greeks) = GreeksVolsCache.GetUnderlyingGreeks(detail.ProductGroupName, detail.Month);
                }

                Console.WriteLine($"{detail.ProductGroupName} {detail.Month} on {detail.FutureSymbol}:");
                // Options and greeks are indexed in step, and options still without Greeks after
                // the wait are printed with a note rather than skipped.
                for (var i = 0; i < options.Count; i++)
                    Console.WriteLine(greeks[i] == null
                        ? $"  {options[i].productId,-18} no greeks yet"
                        : $"  {options[i].productId,-18} vol {greeks[i].Vol,7:P2}  price {greeks[i].Price,9:F2}  delta {greeks[i].Delta,6:F3}  {greeks[i].ErrorCode}");

                var request = VolsUtil.BuildVolFittingRequestObj(detail.FutureSymbol, detail.Month, "quadratic");
                // A quadratic has three coefficients, so with fewer than three strikes, or no
                // request at all, the fit is skipped and the loop moves to the next maturity.
                if (request == null || request.Strikes.Count < 3)
                {
                    Console.WriteLine("  too few market vols to fit.");
                    continue;
                }

                var fit = await new Fit().GetRestfulContentAsync(request);
                // Model vols are printed sorted by key as percentages with two decimals, so 0.2153
                // shows as about 21.53 percent.
                Console.WriteLine($"  vol fit ({fit.FittingModel}, r2 {fit.r2:F4}): " +
                                  string.Join("  ", fit.ModelVols.OrderBy(c => c.Key).Select(c => $"{c.Key}: {c.Value:P2}")));
            }

            Console.WriteLine("Diagnostics:");
            foreach (var info in DebuggingDataInfoUtil.GetInfoData())
                Console.WriteLine($"  {info.Category,-18} {info.Name,-36} {info.Value}");
            return 0;
        }

        /// <summary>Reference data, option underlyings and option parameters, loaded into the library's static data.</summary>
        public static async Task LoadStaticDataAsync()
        {
            // Dereferences the logon response, so this method must run after login; the id is cast
            // to int to match the requests' groupId fields.
            var groupId = (int) MyAccount.Instance.AccountLogonResponse.GroupId;
            // Only groupId is set, so the request's tradeDate stays 0, and the latest date is then
            // picked from the rows that come back.
            var refData = (await new QueryRefData().GetRestfulContentAsync(new QueryRefDataRequest {groupId = groupId})).Model;
            // Max throws InvalidOperationException on an empty sequence, so an empty reference
            // list stops the load here.
            StaticData.LastDayInt = refData.Max(c => c.tradeDate);
            // Only the rows of the latest trade date are stored: rows from two trade dates keep
            // only those of the later one.
            StaticData.RefData[StaticData.LastDayInt] = refData.Where(c => c.tradeDate == StaticData.LastDayInt).ToList();
            // Entries are assigned by productId, so a repeated id replaces the earlier entry
            // instead of failing.
            foreach (var item in StaticData.LastRefData) StaticData.LastRefDataDict[item.productId] = item;

            var underlyings = await new QueryOptionUnderlyings().GetRestfulContentAsync(
                new QueryOptionUnderlyingsRequest {groupId = groupId, tradeDate = StaticData.LastDayInt});
            StaticData.Underlyings[StaticData.LastDayInt] = underlyings.Model;

            var optionParameter = (await new QueryOptionParameterByGroupId().GetRestfulContentAsync(
                new QueryOptionParameterByGroupIdRequest {groupId = groupId})).Model;
            // Every underlying of every product group is mapped to its group name and given the
            // same optionParameter, which is fetched once for the whole group id.
            foreach (var productGroup in StaticData.LastProductGroup)
            {
                foreach (var underlying in productGroup.underlyings)
                {
                    StaticData.OptionUnderlyingMapping[underlying] = productGroup.productGroupName;
                    LocalUserData.OptionParameters[underlying] = optionParameter;
                }

                OptionParameterUtil.UpdateDetail(productGroup.productGroupName, productGroup.underlyings, optionParameter);
            }

            // Set only after all product groups have been processed, so it stays unset here if any
            // query above throws.
            OptionParameterUtil.IsInited = true;
        }
    }
}
