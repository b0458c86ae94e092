/*
 * Requests vols by posting a QueryVolsRequest to queryVols/ and reading the reply as a
 * RestfulResponseMsg of VolsResponse.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryVols : IRestfulServiceOmmGateway<QueryVolsRequest, VolsResponse>
    {
        private readonly string _servicePath = "queryVols/";

        public async ValueTask<RestfulResponseMsg<VolsResponse>> GetRestfulContentAsync(QueryVolsRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            // Both flags are true here, unlike Fit, which also unwraps a string model; here the
            // model is parsed directly as VolsResponse in one pass.
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<VolsResponse>>(response);
        }
    }
}
