/*
 * Posts a VolCurve to upsertVolCurves/ and parses the reply as a RestfulResponseMsg of
 * VolCurveResponse rather than the curve itself.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.CustomizedFromJava;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class UpsertVolCurves : IRestfulServiceOmmGateway<VolCurve, VolCurveResponse>
    {
        private readonly string _servicePath = "upsertVolCurves/";

        /// <summary>
        /// The VolCurve posted is the same type QueryVolCurves returns, so a fetched curve can be
        /// sent back after changes.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<VolCurveResponse>> GetRestfulContentAsync(VolCurve requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<VolCurveResponse>>(response);
        }
    }
}
