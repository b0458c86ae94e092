/*
 * Reads vol curves: a QueryVolCurvesRequest is posted to queryVolCurves/ and the reply is read as
 * a RestfulResponseMsg of a single VolCurve, not a list.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.CustomizedFromJava;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class QueryVolCurves : IRestfulServiceOmmGateway<QueryVolCurvesRequest, VolCurve>
    {
        private readonly string _servicePath = "queryVolCurves/";

        /// <summary>
        /// The VolCurve it yields is the request type of UpsertVolCurves.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<VolCurve>> GetRestfulContentAsync(QueryVolCurvesRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<VolCurve>>(response);
        }
    }
}
