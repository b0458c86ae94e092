/*
 * Sends a Strategy to the server's add-strategy route and returns the reply parsed into a response
 * message that carries a Strategy.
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
    public class AddStrategy :
        IRestfulServiceOmmGateway<Strategy, Strategy>
    {

        private readonly string _servicePath = "strategy/addStrategy/";
        public async ValueTask<RestfulResponseMsg<Strategy>> GetRestfulContentAsync(Strategy requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            // The request goes out with camel-cased property names, and a non-success status
            // throws here, so no parsing happens.
            var response = await service.GetPostResponseAsync(url, requestItem);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<Strategy>>(response);
        }
    }
}
