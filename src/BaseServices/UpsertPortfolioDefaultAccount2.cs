/*
 * Posts a PortfolioDefaultAccountsRequest to upsertPortfolioDefaultAccounts2/ and parses the reply
 * into a RestfulResponseMsg of PortfolioDefaultAccountResponse.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.CustomizedFromJava;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class UpsertPortfolioDefaultAccount2 : IRestfulServiceOmmGateway<PortfolioDefaultAccountsRequest, PortfolioDefaultAccountResponse>
    {
        /// <summary>
        /// The segment is plural while the class name is singular; the string, not the class name,
        /// decides which endpoint is called.
        /// </summary>
        private readonly string _servicePath = "upsertPortfolioDefaultAccounts2/";

        public async ValueTask<RestfulResponseMsg<PortfolioDefaultAccountResponse>> GetRestfulContentAsync(PortfolioDefaultAccountsRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // Both the request and the reply types differ from those of
            // UpsertPortfolioDefaultAccount.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<PortfolioDefaultAccountResponse>>(response);
        }
    }
}
