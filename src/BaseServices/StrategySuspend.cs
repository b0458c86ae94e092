/*
 * Posts a strategy option request to the suspend route and returns the reply as a response message
 * with an integer payload.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;

namespace OmmBase.BaseServices
{
    public class StrategySuspend : IRestfulServiceOmmGateway<StrategyOptionRequest, int>
    {

        private readonly string _servicePath = "strategy/suspend/";
        public async ValueTask<RestfulResponseMsg<int>> GetRestfulContentAsync(StrategyOptionRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem);
            // Deserialization uses the default settings, so reply fields the model lacks are
            // ignored.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<int>>(response);
        }
    }
}
