/*
 * Fetches one strategy container by posting a QueryStrategyContainerByIdRequest to
 * strategy/queryStrategyContainerById/, parsing the reply into a RestfulResponseMsg of
 * StrategyContainer.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryStrategyContainerById : IRestfulServiceOmmGateway<QueryStrategyContainerByIdRequest, StrategyContainer>
    {
        /// <summary>
        /// Like the other strategy container services, the path carries the strategy/ prefix, which
        /// the other gateway services lack.
        /// </summary>
        private readonly string _servicePath = "strategy/queryStrategyContainerById/";

        public async ValueTask<RestfulResponseMsg<StrategyContainer>> GetRestfulContentAsync(QueryStrategyContainerByIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);

            // A reply that isn't valid JSON for this envelope makes Json.NET throw.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<StrategyContainer>>(response);
        }
    }
}
