/*
 * Queries orders by posting a GetOrdersRequest to queryOrders/, then parses the reply into a
 * RestfulResponseMsg holding a List of NewSingleOrder.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryOrders : IRestfulServiceOmmGateway<GetOrdersRequest, List<NewSingleOrder>>
    {
        private readonly string _servicePath = "queryOrders/";

        public async ValueTask<RestfulResponseMsg<List<NewSingleOrder>>> GetRestfulContentAsync(GetOrdersRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // Json.NET throws if the text is not valid JSON for this envelope, so a malformed
            // reply surfaces as an exception from this method.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<NewSingleOrder>>>(response);
        }
    }
}
