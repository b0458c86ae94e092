/*
 * Posts a FindAllStrategiesRequest to the find-all route and parses the reply into a response
 * message holding a list of strategies.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class FindAllStrategies :
        IRestfulServiceOmmGateway<FindAllStrategiesRequest, List<Strategy>>
    {

        private readonly string _servicePath = "strategy/findAllStrategies/";
        public async ValueTask<RestfulResponseMsg<List<Strategy>>> GetRestfulContentAsync(FindAllStrategiesRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem);
            // If the reply's payload is null or absent, the parsed list is null, not empty.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<Strategy>>>(response);
        }
    }
}
