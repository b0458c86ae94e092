/*
 * Posts a QueryRefDataRequest to the gateway's queryRefData endpoint, whose path has no trailing
 * slash, and deserializes the reply into a RestfulResponseMsg holding a list of RefData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class QueryRefData : IRestfulServiceOmmGateway<QueryRefDataRequest, List<RefData>>
    {
        private readonly string _servicePath = "queryRefData";

        public async ValueTask<RestfulResponseMsg<List<RefData>>> GetRestfulContentAsync(QueryRefDataRequest requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            // Passes the LogsEnable.RefDataContent switch where the other gateway services pass a
            // fixed true.
            var response = await service.GetPostResponseAsync(url, requestItem, LogsEnable.RefDataContent, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<RefData>>>(response);
        }
    }
}
