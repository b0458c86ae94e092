/*
 * Sends a VolsUtil.MarketVolRequest to the fit/ endpoint and decodes the reply twice, first as a
 * RestfulResponseMsg of string, then that string as a FitResultQ, which is returned alone without
 * the envelope.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmBase.Utils;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class Fit : IRestfulServiceThirdParty<VolsUtil.MarketVolRequest, FitResultQ>
    {
        private readonly string _servicePath = "fit/";

        public async ValueTask<FitResultQ> GetRestfulContentAsync(VolsUtil.MarketVolRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            // Unlike every gateway call in these services, the last flag is false here.
            string response = await service.GetPostResponseAsync(url, requestItem, true, false);
            RestfulResponseMsg<string> responseObj = JsonConvert.DeserializeObject<RestfulResponseMsg<string>>(response);
            // The envelope's Model is typed as a string holding JSON text, so it needs its own
            // DeserializeObject pass to become a FitResultQ.
            return JsonConvert.DeserializeObject<FitResultQ>(responseObj.Model);
        }
    }
}
