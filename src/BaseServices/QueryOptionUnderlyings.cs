/*
 * Posts a QueryOptionUnderlyingsRequest to the gateway's queryOptionUnderlyings/ endpoint. It
 * deserializes the JSON reply into a RestfulResponseMsg holding a list of
 * QueryOptionUnderlyingsResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class QueryOptionUnderlyings :
        IRestfulServiceOmmGateway<QueryOptionUnderlyingsRequest, List<QueryOptionUnderlyingsResponse>>
    {
        private readonly string _servicePath = "queryOptionUnderlyings/";

        public async ValueTask<RestfulResponseMsg<List<QueryOptionUnderlyingsResponse>>>
            GetRestfulContentAsync(QueryOptionUnderlyingsRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // The envelope is returned without checking its Success flag, so the caller must read
            // Success and ErrorMsg.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<QueryOptionUnderlyingsResponse>>>(response);
        }
    }
}
