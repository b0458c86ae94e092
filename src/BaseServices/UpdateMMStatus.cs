/*
 * Posts a MarketMakingStatus to the gateway's updateMMStatus/ endpoint and deserializes the JSON
 * reply into a RestfulResponseMsg. The same MarketMakingStatus type serves as the request and as
 * the returned model.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class UpdateMMStatus : IRestfulServiceOmmGateway<MarketMakingStatus, MarketMakingStatus>
    {
        private readonly string _servicePath = "updateMMStatus/";

        public async ValueTask<RestfulResponseMsg<MarketMakingStatus>> GetRestfulContentAsync(
            MarketMakingStatus requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<MarketMakingStatus>>(response);
        }
    }
}
