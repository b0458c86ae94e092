// Stand-in for the OMM REST gateway: every service path the library's service classes name, over in-memory stores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OmmBase.Models;
using OmmBase.Utils;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;

namespace OmmServer
{
    public class RestGateway
    {
        private readonly OmmStubServer _server;
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _prefix;
        private readonly Dictionary<string, Func<JToken, object>> _services = new Dictionary<string, Func<JToken, object>>();
        private int _nextId = 1;

        private readonly Dictionary<int, FundProduct> _funds = new Dictionary<int, FundProduct>();
        private readonly Dictionary<int, Portfolio> _portfolios = new Dictionary<int, Portfolio>();
        private readonly Dictionary<int, PortfolioDefaultAccount> _defaultAccounts = new Dictionary<int, PortfolioDefaultAccount>();
        private readonly Dictionary<string, VolModel> _volModels = new Dictionary<string, VolModel>();
        private readonly Dictionary<string, VolCurve> _volCurves = new Dictionary<string, VolCurve>();
        private readonly Dictionary<int, StrategyContainer> _containers = new Dictionary<int, StrategyContainer>();
        private readonly Dictionary<int, Strategy> _strategies = new Dictionary<int, Strategy>();
        private readonly Dictionary<string, MarketMakingStatus> _mmStatus = new Dictionary<string, MarketMakingStatus>();
        private readonly Dictionary<string, TheoPriceAdjust> _theoPxAdj = new Dictionary<string, TheoPriceAdjust>();

        public RestGateway(OmmStubServer server, int port, string prefix)
        {
            _server = server;
            _prefix = prefix;
            Register();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop() => _listener.Close();

        public string PortfolioName(int portfolioId)
        {
            lock (_server) return _portfolios.TryGetValue(portfolioId, out var portfolio) ? portfolio.portfolioName : $"portfolio {portfolioId}";
        }

        private static T Get<T>(Dictionary<int, T> store, int id, string what) =>
            store.TryGetValue(id, out var item) ? item : throw new KeyNotFoundException($"no {what} with id {id}");

        private static T Remove<T>(Dictionary<int, T> store, int id, string what)
        {
            var item = Get(store, id, what);
            store.Remove(id);
            return item;
        }

        private void Add<T>(string path, Func<T, object> handler) => _services[path] = json => handler(json.ToObject<T>());

        private void Register()
        {
            Add<FundProduct>("addFund", c => _funds[c.fundId = _nextId++] = c);
            Add<QueryFundByFundIdRequest>("queryFundByFundId", c => Get(_funds, c.fundId, "fund"));
            Add<QueryFundsByGroupIdRequest>("queryFundsByGroupId", c => _funds.Values.Where(f => f.groupId == c.groupId).ToList());
            Add<DeleteFundRequest>("deleteFund", c => Remove(_funds, c.fundId, "fund"));

            Add<Portfolio>("addPortfolio", c => _portfolios[c.portfolioId = _nextId++] = c);
            Add<QueryPortfolioByPortfolioIdRequest>("queryPortfolioByPortfolioId", c => Get(_portfolios, c.portfolioId, "portfolio"));
            Add<QueryPortfoliosByFundIdRequest>("queryPortfoliosByFundId", c => _portfolios.Values.Where(p => p.fundId == c.fundId).ToList());
            Add<QueryPortfoliosByGroupIdRequest>("queryPortfoliosByGroupId", c => _portfolios.Values.Where(p => p.groupId == c.groupId).ToList());
            Add<DeletePortfolioRequest>("deletePortfolio", c => Remove(_portfolios, c.portfolioId, "portfolio"));

            Add<PortfolioDefaultAccount>("upsertPortfolioDefaultAccount", c => _defaultAccounts[c.portfolioId] = c);
            Add<List<PortfolioDefaultAccount>>("upsertPortfolioDefaultAccounts", c => c.Select(a => _defaultAccounts[a.portfolioId] = a).ToList());
            Add<PortfolioDefaultAccountsRequest>("upsertPortfolioDefaultAccounts2", c => new PortfolioDefaultAccountResponse
            {
                groupId = c.groupId, portfolioDefaultAccounts = c.portfolioDefaultAccounts.Select(a => _defaultAccounts[a.portfolioId] = a).ToList()
            });
            Add<QueryPortfolioDefaultAccountsRequest>("queryPortfolioDefaultAccounts", c => _defaultAccounts.Values.Where(a => a.groupId == c.groupId).ToList());

            Add<QueryOptionParameterByGroupIdRequest>("queryOptionParameterByGroupId", c => Get(_server.OptionParameters, c.groupId, "option parameter of group"));
            Add<OptionParameter>("updateOptionParameter", c =>
            {
                _server.OptionParameters[c.groupId] = c;
                return new UpdateOptionParameterResponse {groupId = c.groupId};
            });

            Add<VolModel>("upsertVolModel", c => _volModels[$"{c.groupId}|{c.productGroupName}|{c.month}|{c.volCurveType}"] = c);
            Add<QueryVolModelRequest>("queryVolModel", c =>
                _volModels.TryGetValue($"{c.groupId}|{c.productGroupName}|{c.month}|{c.volCurveType}", out var model) ? model : throw new KeyNotFoundException("no such vol model"));
            Add<VolCurve>("upsertVolCurves", c =>
            {
                _volCurves[$"{c.groupId}|{c.volCurveType}|{c.maturityDate}|{c.productGroup}"] = c;
                return new VolCurveResponse {groupId = c.groupId, volCurveType = c.volCurveType, maturityDate = c.maturityDate, productGroup = c.productGroup};
            });
            Add<QueryVolCurvesRequest>("queryVolCurves", c =>
                _volCurves.TryGetValue($"{c.groupId}|{(int) c.volCurveType}|{c.maturityDate}|{c.productGroup}", out var curve) ? curve : throw new KeyNotFoundException("no such vol curve"));
            Add<QueryVolsRequest>("queryVols", QueryVols);

            Add<StrategyContainer>("strategy/addStrategyContainer", c => _containers[c.containerId = _nextId++] = c);
            Add<JToken>("strategy/queryStrategyContainer", _ => _containers.Values.ToList());
            Add<QueryStrategyContainerByIdRequest>("strategy/queryStrategyContainerById", c => Get(_containers, c.containerId, "strategy container"));
            Add<DeleteStrategyContainerRequest>("strategy/deleteStrategyContainer", c => Remove(_containers, c.containerId, "strategy container"));
            Add<Strategy>("strategy/addStrategy", c => _strategies[c.strategyId = _nextId++] = c);
            Add<FindStrategyRequest>("strategy/findStrategy", c => Get(_strategies, c.strategyId, "strategy"));
            Add<FindAllStrategiesRequest>("strategy/findAllStrategies", c => _strategies.Values.Where(s => c.containerId == 0 || s.containerId == c.containerId).ToList());
            Add<StrategyOptionRequest>("strategy/delete", c =>
            {
                Remove(_strategies, c.strategyId, "strategy");
                return 1;
            });
            Add<StrategyOptionRequest>("strategy/reloadStrategies", _ => _strategies.Count);
            // strategy status: 0 stopped, 1 running, 2 suspended
            foreach (var (path, status) in new[] {("start", 1), ("stop", 0), ("suspend", 2), ("resume", 1)})
                Add<StrategyOptionRequest>("strategy/" + path, c =>
                {
                    Get(_strategies, c.strategyId, "strategy").strategyStatus = status;
                    return 1;
                });

            Add<MarketMakingStatus>("updateMMStatus", c => _mmStatus[$"{c.groupId}|{c.underlying}|{c.productId}"] = c);
            Add<QueryMMStatusByGroupIdAndUnderlyingRequest>("queryMMStatusByGroupIdAndUnderlying", c =>
                _mmStatus.Values.Where(s => s.groupId == c.groupId && s.underlying == c.underlying).ToList());
            Add<TheoPriceAdjust>("updateTheoPxAdj", c => _theoPxAdj[$"{c.groupId}|{c.underlying}|{c.productId}"] = c);
            Add<QueryTheoPxAdjByGroupIdAndUnderlyingRequest>("queryTheoPxAdjByGroupIdAndUnderlying", c =>
                _theoPxAdj.Values.Where(s => s.groupId == c.groupId && s.underlying == c.underlying).ToList());

            Add<QueryRefDataRequest>("queryRefData", c => _server.RefData.Where(r => c.tradeDate == 0 || r.tradeDate == c.tradeDate).ToList());
            Add<QueryOptionUnderlyingsRequest>("queryOptionUnderlyings", c => _server.Underlyings.Where(u => c.tradeDate == 0 || u.tradeDate == c.tradeDate).ToList());
            Add<QueryMaturityDateAndUnderlyingRequest>("queryMaturityDateAndUnderlying", c =>
            {
                var underlyings = _server.Underlyings.SelectMany(u => u.productGroups).Where(g => g.productGroupName == c.productGroupName)
                    .SelectMany(g => g.underlyings).ToList();
                return _server.RefData.Where(r => r.securityType == SecurityType.OPT && underlyings.Contains(r.underlying))
                    .Select(r => (r.underlying, r.maturityDate)).Distinct()
                    .Select(r => new MaturityDateAndUnderlying {productGroupName = c.productGroupName, underlying = r.underlying, maturityDate = r.maturityDate}).ToList();
            });

            Add<GetOrdersRequest>("queryOrders", c => _server.Orders.TryGetValue(c.groupId, out var orders) ? orders.ToList() : new List<NewSingleOrder>());
            Add<GetTradesRequest>("queryTrades", c => _server.Trades.TryGetValue(c.groupId, out var trades) ? trades.ToList() : new List<ExecutionReport2>());
            Add<QueryPortfolioDataByGroupIdRequest>("queryPortfolioDataByGroupId", c =>
                _server.PortfolioData.TryGetValue(c.groupId, out var portfolios) ? portfolios.Values.ToList() : new List<Portfolio>());

            Add<VolsUtil.MarketVolRequest>("fit", c => JsonConvert.SerializeObject(Fit(c)));
        }

        /// <summary>Least-squares quadratic of vol in log-moneyness ln(K/F): vol = a + b x + c x^2.</summary>
        private static FitResultQ Fit(VolsUtil.MarketVolRequest request)
        {
            if (request.Strikes == null || request.Vols == null || request.Strikes.Count < 3 || request.Strikes.Count != request.Vols.Count)
                throw new ArgumentException("the fit needs at least three strikes, each with its vol");
            var xs = request.Strikes.Select(k => Math.Log(k / request.pricingProductPrice)).ToList();
            // normal equations: sum of x^(i+j) times the params = sum of x^i vol
            var m = new double[3, 4];
            for (var n = 0; n < xs.Count; n++)
            for (var i = 0; i < 3; i++)
            {
                for (var j = 0; j < 3; j++) m[i, j] += Math.Pow(xs[n], i + j);
                m[i, 3] += Math.Pow(xs[n], i) * request.Vols[n];
            }

            for (var col = 0; col < 3; col++)
            {
                var pivot = Enumerable.Range(col, 3 - col).OrderByDescending(r => Math.Abs(m[r, col])).First();
                for (var j = 0; j < 4; j++) (m[col, j], m[pivot, j]) = (m[pivot, j], m[col, j]);
                if (Math.Abs(m[col, col]) < 1e-14) throw new ArgumentException("the strikes do not fix a quadratic");
                for (var r = 0; r < 3; r++)
                {
                    if (r == col) continue;
                    var factor = m[r, col] / m[col, col];
                    for (var j = col; j < 4; j++) m[r, j] -= factor * m[col, j];
                }
            }

            var parameters = Enumerable.Range(0, 3).Select(i => m[i, 3] / m[i, i]).ToList();
            double Vol(double x) => parameters[0] + parameters[1] * x + parameters[2] * x * x;
            var mean = request.Vols.Average();
            var residual = xs.Select((x, n) => Math.Pow(request.Vols[n] - Vol(x), 2)).Sum();
            var total = request.Vols.Sum(v => Math.Pow(v - mean, 2));
            return new FitResultQ
            {
                Expiration = request.ExpDate,
                FittingModel = request.FittingModel,
                Params = parameters,
                r2 = total == 0 ? 1 : 1 - residual / total,
                ModelVols = (request.FullStrikes ?? request.Strikes).Distinct()
                    .ToDictionary(k => k, k => Vol(Math.Log(k / request.pricingProductPrice)))
            };
        }

        private VolsResponse QueryVols(QueryVolsRequest request)
        {
            var underlyings = _server.Underlyings.SelectMany(u => u.productGroups).Where(g => g.productGroupName == request.productGroup)
                .SelectMany(g => g.underlyings).ToList();
            var options = _server.RefData.Where(r => r.securityType == SecurityType.OPT && underlyings.Contains(r.underlying) && r.maturityDate == request.maturityDate).ToList();
            if (options.Count == 0 || request.modelParam == null || request.modelParam.Count != 3)
                throw new KeyNotFoundException($"no options of {request.productGroup} maturing {request.maturityDate}, or no quadratic params");
            if (!_server.Quotes.TryGetValue(options[0].underlying, out var quote)) throw new KeyNotFoundException("no price of " + options[0].underlying);
            var forward = (quote.Bid1 + quote.Ask1) / 2;
            var strikes = options.Select(o => o.strikePx).Distinct().OrderBy(k => k).ToList();
            var p = request.modelParam;
            return new VolsResponse
            {
                productGroup = request.productGroup, maturityDate = request.maturityDate, model = request.model, strikes = strikes,
                vols = strikes.Select(k => Math.Log(k / forward)).Select(x => p[0] + p[1] * x + p[2] * x * x).ToList()
            };
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var path = context.Request.Url.AbsolutePath.Trim('/');
                if (path.StartsWith(_prefix + "/")) path = path.Substring(_prefix.Length + 1);
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                Console.WriteLine($"[rest] {path} {body}");

                var response = new RestfulResponseMsg<object> {Success = true};
                if (!_services.TryGetValue(path, out var service))
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }

                try
                {
                    lock (_server) response.Model = service(string.IsNullOrEmpty(body) ? JValue.CreateNull() : JToken.Parse(body));
                }
                catch (Exception e) when (e is KeyNotFoundException || e is ArgumentException || e is JsonException)
                {
                    response = new RestfulResponseMsg<object> {Success = false, ErrorCode = 1, ErrorMsg = e.Message};
                }

                // no null model is written, so that a failure leaves the client's model at its default (0 for counts)
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response, new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore}));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
