/*
 * Reads a group's OptionParameter: the QueryOptionParameterByGroupIdRequest is posted to
 * queryOptionParameterByGroupId/ and the reply parsed into a RestfulResponseMsg of
 * OptionParameter.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryOptionParameterByGroupId : IRestfulServiceOmmGateway<QueryOptionParameterByGroupIdRequest, OptionParameter>
    {
        private readonly string _servicePath = "queryOptionParameterByGroupId/";

        /// <summary>
        /// The OptionParameter returned is the same type UpdateOptionParameter takes as its
        /// request, so a fetched value can be edited and posted back.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<OptionParameter>> GetRestfulContentAsync(QueryOptionParameterByGroupIdRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<OptionParameter>>(response);
        }
    }
}
