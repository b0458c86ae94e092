/*
 * Posts a VolModel to upsertVolModel/ and reads the reply as a RestfulResponseMsg holding a
 * VolModel.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.CustomizedFromJava;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class UpsertVolModel : IRestfulServiceOmmGateway<VolModel, VolModel>
    {
        private readonly string _servicePath = "upsertVolModel/";

        public async ValueTask<RestfulResponseMsg<VolModel>> GetRestfulContentAsync(VolModel requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // Json.NET throws on a reply that is not valid JSON for this envelope, so a bad reply
            // surfaces here as an exception.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<VolModel>>(response);
        }
    }
}
