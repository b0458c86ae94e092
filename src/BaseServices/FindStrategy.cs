/*
 * Looks up one strategy by posting a FindStrategyRequest to the find route and returns the reply
 * as a response message with a Strategy.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class FindStrategy : IRestfulServiceOmmGateway<FindStrategyRequest, Strategy>
    {

        private readonly string _servicePath = "strategy/findStrategy/";
        public async ValueTask<RestfulResponseMsg<Strategy>> GetRestfulContentAsync(FindStrategyRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            // The request fields go out camel-cased because the conversion flag keeps its default.
            var response = await service.GetPostResponseAsync(url, requestItem);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<Strategy>>(response);
        }
    }
}
