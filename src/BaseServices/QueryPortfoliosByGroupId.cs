/*
 * Posts a QueryPortfoliosByGroupIdRequest to queryPortfoliosByGroupId/ and parses the reply into a
 * RestfulResponseMsg carrying a List of Portfolio.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryPortfoliosByGroupId : IRestfulServiceOmmGateway<QueryPortfoliosByGroupIdRequest, List<Portfolio>>
    {
        private readonly string _servicePath = "queryPortfoliosByGroupId/";

        public async ValueTask<RestfulResponseMsg<List<Portfolio>>> GetRestfulContentAsync(QueryPortfoliosByGroupIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // If the reply is not JSON matching this envelope, Json.NET throws and the exception
            // leaves this method unhandled.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<Portfolio>>>(response);
        }
    }
}
