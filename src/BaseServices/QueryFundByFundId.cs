/*
 * Looks up one fund: a QueryFundByFundIdRequest is posted to queryFundByFundId/ and the reply is
 * parsed into a RestfulResponseMsg wrapping a single FundProduct.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryFundByFundId : IRestfulServiceOmmGateway<QueryFundByFundIdRequest, FundProduct>
    {
        private readonly string _servicePath = "queryFundByFundId/";

        public async ValueTask<RestfulResponseMsg<FundProduct>> GetRestfulContentAsync(QueryFundByFundIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // Each call creates its own RestfulService, so the class holds nothing but the fixed
            // path between calls.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<FundProduct>>(response);
        }
    }
}
