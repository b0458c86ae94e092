/*
 * The contract the strategy gateway classes implement; the result comes wrapped in a
 * RestfulResponseMsg.
 */
using System.Threading.Tasks;
using OmmBase.Models;

namespace OmmBase.Interfaces
{
    public interface IRestfulServiceOmmGateway<in TRequest, TResponse>
    {
        ValueTask<RestfulResponseMsg<TResponse>> GetRestfulContentAsync(TRequest requestItem);
    }
}
