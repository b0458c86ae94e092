/*
 * Updates option parameters: an OptionParameter is posted to updateOptionParameter/ and the reply
 * parsed into a RestfulResponseMsg of UpdateOptionParameterResponse.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class UpdateOptionParameter : IRestfulServiceOmmGateway<OptionParameter, UpdateOptionParameterResponse>
    {
        private readonly string _servicePath = "updateOptionParameter/";

        /// <summary>
        /// The result type differs from the request type, so the reply is not read as an
        /// OptionParameter, unlike the add services that parse back their request type.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<UpdateOptionParameterResponse>> GetRestfulContentAsync(OptionParameter requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<UpdateOptionParameterResponse>>(response);
        }
    }
}
