/*
 * Posts a DeletePortfolioRequest to deletePortfolio/ and parses the reply into a
 * RestfulResponseMsg typed with Portfolio, the same envelope type AddPortfolio returns.
 */
using Newtonsoft.Json;
using OmmBase.Interfaces;
using OmmBase.Models;
using OmmModels.Models.Customized;
using OmmModels.Models.Omm;
using System.Threading.Tasks;

namespace OmmBase.BaseServices
{
    public class DeletePortfolio : IRestfulServiceOmmGateway<DeletePortfolioRequest, Portfolio>
    {
        private readonly string _servicePath = "deletePortfolio/";

        public async ValueTask<RestfulResponseMsg<Portfolio>> GetRestfulContentAsync(DeletePortfolioRequest requestItem)
        {
            string url = RestfulUtils.GetPath(_servicePath);
            RestfulService service = new RestfulService();
            string response = await service.GetPostResponseAsync(url, requestItem, true, true);
            // The envelope is returned as parsed; nothing here inspects its contents, so callers
            // get exactly what the endpoint sent.
            return JsonConvert.DeserializeObject<RestfulResponseMsg<Portfolio>>(response);
        }
    }
}
