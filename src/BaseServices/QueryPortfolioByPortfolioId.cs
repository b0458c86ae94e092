/*
 * Fetches one portfolio: a QueryPortfolioByPortfolioIdRequest is posted to
 * queryPortfolioByPortfolioId/ and the reply is read as a RestfulResponseMsg of Portfolio.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryPortfolioByPortfolioId : IRestfulServiceOmmGateway<QueryPortfolioByPortfolioIdRequest, Portfolio>
    {
        /// <summary>
        /// The segment is relative; RestfulUtils.GetPath supplies the rest of the address, so only
        /// this string differs between services of the same shape.
        /// </summary>
        private readonly string _servicePath = "queryPortfolioByPortfolioId/";

        public async ValueTask<RestfulResponseMsg<Portfolio>> GetRestfulContentAsync(QueryPortfolioByPortfolioIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<Portfolio>>(response);
        }
    }
}
