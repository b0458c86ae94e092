/*
 * Posts a single PortfolioDefaultAccount to upsertPortfolioDefaultAccount/ and reads the reply as
 * a RestfulResponseMsg of PortfolioDefaultAccount.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class UpsertPortfolioDefaultAccount : IRestfulServiceOmmGateway<PortfolioDefaultAccount, PortfolioDefaultAccount>
    {
        private readonly string _servicePath = "upsertPortfolioDefaultAccount/";

        /// <summary>
        /// For a batch, UpsertPortfolioDefaultAccounts takes a List of the same type and calls its
        /// own endpoint; this one sends one record per call.
        /// </summary>
        public async ValueTask<RestfulResponseMsg<PortfolioDefaultAccount>> GetRestfulContentAsync(PortfolioDefaultAccount requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            return JsonConvert.DeserializeObject<RestfulResponseMsg<PortfolioDefaultAccount>>(response);
        }
    }
}
