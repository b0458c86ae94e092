/*
 * Wraps REST queries for orders, trades, portfolios, vol models, vols and vol curves. Each method
 * builds a request carrying the group id of the logged-on account, so
 * MyAccount.Instance.AccountLogonResponse must be set before any call. Each method then awaits the
 * matching service. The order, trade and portfolio queries throw ApplicationException when the
 * response is missing, unsuccessful or has no model. The vol queries return null in those cases.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using OmmBase.BaseServices;
using OmmBase.Services.Business;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;

namespace OmmBase.Utils
{
    public static class RestfulDataUtil
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Never returns null: a missing, unsuccessful or empty response throws
        /// ApplicationException instead.
        /// </summary>
        public static async ValueTask<List<NewSingleOrder>?> QueryOrders()
        {
            var restfulService = new QueryOrders();
            var requestParams = new GetOrdersRequest(MyAccount.Instance.AccountLogonResponse.GroupId);

            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                throw new System.ApplicationException("Error during QueryOrders!! Check server status!");
            }

            return response.Model;
        }

        /// <summary>
        /// Fails the same way as QueryOrders, throwing rather than returning null.
        /// </summary>
        public static async ValueTask<List<ExecutionReport2>?>
            QueryTrades()
        {
            var restfulService = new QueryTrades();
            var requestParams = new GetTradesRequest(MyAccount.Instance.AccountLogonResponse.GroupId);

            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                throw new System.ApplicationException("Error during QueryTrades!! Check server status!");
            }

            return response.Model;
        }

        /// <summary>
        /// The request takes the group id through an initializer rather than a constructor; failure
        /// handling matches the other list queries.
        /// </summary>
        public static async ValueTask<List<Portfolio>?>
            QueryPortfoliosByGroupId()
        {
            var restfulService = new QueryPortfoliosByGroupId();
            var requestParams = new QueryPortfoliosByGroupIdRequest
            {
                groupId = MyAccount.Instance.AccountLogonResponse.GroupId,
            };

            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                throw new System.ApplicationException("Error during QueryPortfolios!! Check server status!");
            }

            return response.Model;
        }

        /// <summary>
        /// Asks for the vol model of the detail's group and month, passing the curve type as its
        /// integer value. Returns null on any failure.
        /// </summary>
        public static async ValueTask<VolModel?>
            GetVolCurveModel(OptionParameterDetail optionParameter, VolCurveType volCurveType)
        {
            var restfulService = new QueryVolModel();
            var requestParams = new QueryVolModelRequest(MyAccount.Instance.AccountLogonResponse.GroupId,
                optionParameter.ProductGroupName,
                optionParameter.Month, (int)volCurveType);
            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                return null;
            }

            // The request carries no future symbol, so the detail's FutureSymbol is set on the
            // returned model.
            response.Model.FutureSymbol = optionParameter.FutureSymbol;
            return response.Model;
        }

        /// <summary>
        /// Sends the model name and its parameter list with the group and maturity. Returns null on
        /// any failure, without throwing.
        /// </summary>
        public static async ValueTask<VolsResponse?>
            QueryVols(string productGroup, int maturityDate, string model, List<double> modelParam)
        {
            var restfulService = new QueryVols();

            var requestParams = new QueryVolsRequest(MyAccount.Instance.AccountLogonResponse.GroupId, productGroup,
                maturityDate,
                model, modelParam);

            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                return null;
            }

            return response.Model;
        }

        /// <summary>
        /// The constructor takes the curve type before the maturity and group, unlike QueryVols.
        /// Returns null on any failure.
        /// </summary>
        public static async ValueTask<VolCurve?>
            QueryVolCurves(int maturityDate, string productGroup, VolCurveType volCurveType)
        {
            var restfulService = new QueryVolCurves();
            var requestParams = new QueryVolCurvesRequest(MyAccount.Instance.AccountLogonResponse.GroupId,
                volCurveType,
                maturityDate, productGroup);
            var response = await restfulService.GetRestfulContentAsync(requestParams);

            if (response?.Success != true || response.Model == null)
            {
                return null;
            }

            return response.Model;
        }
    }
}
