/*
 * Fetches the funds of a group by posting a QueryFundsByGroupIdRequest to queryFundsByGroupId/;
 * the reply is read as a RestfulResponseMsg holding a List of FundProduct.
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
    public class QueryFundsByGroupId : IRestfulServiceOmmGateway<QueryFundsByGroupIdRequest, List<FundProduct>>
    {
        private readonly string _servicePath = "queryFundsByGroupId/";

        public async ValueTask<RestfulResponseMsg<List<FundProduct>>> GetRestfulContentAsync(QueryFundsByGroupIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // The envelope's type argument is List<FundProduct>, so the reply's model must be a
            // JSON array, or null, for Json.NET to read it.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<FundProduct>>>(response);
        }
    }
}
