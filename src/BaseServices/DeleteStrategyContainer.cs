/*
 * Asks the server to delete a strategy container and returns the reply parsed into a response
 * message holding a StrategyContainer. Each call builds its own RestfulService.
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
    public class DeleteStrategyContainer :
        IRestfulServiceOmmGateway<DeleteStrategyContainerRequest, StrategyContainer>
    {

        private readonly string _servicePath = "strategy/deleteStrategyContainer/";
        public async ValueTask<RestfulResponseMsg<StrategyContainer>> GetRestfulContentAsync(DeleteStrategyContainerRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            // Awaiting here turns any HTTP failure or thirty-second timeout into an exception
            // before deserialization runs.
            var response = await service.GetPostResponseAsync(url, requestItem);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<StrategyContainer>>(response);
        }
    }
}
