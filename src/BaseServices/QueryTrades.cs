/*
 * Queries trades by posting a GetTradesRequest to queryTrades/ and reading the reply as a
 * RestfulResponseMsg holding a List of ExecutionReport2.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryTrades : IRestfulServiceOmmGateway<GetTradesRequest, List<ExecutionReport2>>
    {
        private readonly string _servicePath = "queryTrades/";

        public async ValueTask<RestfulResponseMsg<List<ExecutionReport2>>> GetRestfulContentAsync(GetTradesRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // The members of ExecutionReport2 decide which JSON properties of each trade are kept;
            // properties with no matching member are ignored by Json.NET's default settings.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<List<ExecutionReport2>>>(response);
        }
    }
}
