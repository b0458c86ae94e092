/*
 * Lists strategy containers: whatever object is given is posted to
 * strategy/queryStrategyContainer/ and the reply parsed as a RestfulResponseMsg of
 * List<StrategyContainer>.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Omm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryStrategyContainer : IRestfulServiceOmmGateway<object, List<StrategyContainer>>
    {
        private readonly string _servicePath = "strategy/queryStrategyContainer/";

        /// <summary>
        /// The request type is object, so any value of any shape is accepted and passed on to
        /// GetPostResponseAsync without compile-time checks.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<List<StrategyContainer>>> GetRestfulContentAsync(object requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);

            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<StrategyContainer>>>(response);
        }
    }
}
