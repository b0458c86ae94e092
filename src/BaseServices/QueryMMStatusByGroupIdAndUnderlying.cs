/*
 * Posts a QueryMMStatusByGroupIdAndUnderlyingRequest to the gateway's
 * queryMMStatusByGroupIdAndUnderlying/ endpoint. It deserializes the JSON reply into a
 * RestfulResponseMsg holding a list of MarketMakingStatus.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class QueryMMStatusByGroupIdAndUnderlying : IRestfulServiceOmmGateway<
        QueryMMStatusByGroupIdAndUnderlyingRequest, List<MarketMakingStatus>>
    {
        private readonly string _servicePath = "queryMMStatusByGroupIdAndUnderlying/";

        public async ValueTask<RestfulResponseMsg<List<MarketMakingStatus>>> GetRestfulContentAsync(
            QueryMMStatusByGroupIdAndUnderlyingRequest requestItem)
        {
            // RestfulUtils.GetPath resolves the relative service path through the gateway
            // environment, and a new RestfulService is created for each call.
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<MarketMakingStatus>>>(response);
        }
    }
}
