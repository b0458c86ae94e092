/*
 * Posts a QueryTheoPxAdjByGroupIdAndUnderlyingRequest to the gateway's
 * queryTheoPxAdjByGroupIdAndUnderlying/ endpoint. It deserializes the JSON reply into a
 * RestfulResponseMsg holding a list of TheoPriceAdjust.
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
    public class QueryTheoPxAdjByGroupIdAndUnderlying : IRestfulServiceOmmGateway<
        QueryTheoPxAdjByGroupIdAndUnderlyingRequest, List<TheoPriceAdjust>>
    {
        private readonly string _servicePath = "queryTheoPxAdjByGroupIdAndUnderlying/";

        public async ValueTask<RestfulResponseMsg<List<TheoPriceAdjust>>> GetRestfulContentAsync(
            QueryTheoPxAdjByGroupIdAndUnderlyingRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            // Each call uses a new RestfulService, and the envelope is returned as deserialized,
            // leaving the caller to check Success.
            var response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<TheoPriceAdjust>>>(response);
        }
    }
}
