/*
 * Sends a FundProduct to the addFund/ gateway endpoint by POST and reads the JSON reply as a
 * RestfulResponseMsg wrapping a FundProduct.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class AddFund : IRestfulServiceOmmGateway<FundProduct, FundProduct>
    {
        private readonly string _servicePath = "addFund/";

        public async ValueTask<RestfulResponseMsg<FundProduct>> GetRestfulContentAsync(FundProduct requestItem)
        {
            // The relative segment is handed to RestfulUtils.GetPath, and its result is the
            // address posted to.
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            // Both flags are true here, as in the other gateway calls; only Fit passes false for
            // the last one.
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<FundProduct>>(response);
        }
    }
}
