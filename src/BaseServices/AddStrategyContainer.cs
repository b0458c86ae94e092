/*
 * Posts a StrategyContainer to strategy/addStrategyContainer/ and deserializes the reply into a
 * RestfulResponseMsg carrying a StrategyContainer.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class AddStrategyContainer : IRestfulServiceOmmGateway<StrategyContainer, StrategyContainer>
    {
        /// <summary>
        /// The nested strategy/ segment is passed whole to RestfulUtils.GetPath, as in the strategy
        /// container queries.
        /// </summary>
        private readonly string _servicePath = "strategy/addStrategyContainer/";

        public async ValueTask<RestfulResponseMsg<StrategyContainer>> GetRestfulContentAsync(StrategyContainer requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // Json.NET throws if the reply text cannot be read as this envelope.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<StrategyContainer>>(response);
        }
    }
}
