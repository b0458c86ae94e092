/*
 * Posts a TheoPriceAdjust to the gateway's updateTheoPxAdj/ endpoint and deserializes the JSON
 * reply into a RestfulResponseMsg. The same TheoPriceAdjust type serves as the request and as the
 * returned model.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.RunningEnv;
using OmmModels.Models.Omm;

namespace OmmBase.BaseServices
{
    public class UpdateTheoPxAdj : IRestfulServiceOmmGateway<TheoPriceAdjust, TheoPriceAdjust>
    {
        private readonly string _servicePath = "updateTheoPxAdj/";

        public async ValueTask<RestfulResponseMsg<TheoPriceAdjust>> GetRestfulContentAsync(TheoPriceAdjust requestItem)
        {
            var url = RestfulUtils.GetPath(_servicePath);
            var service = new RestfulService();
            var response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<TheoPriceAdjust>>(response);
        }
    }
}
