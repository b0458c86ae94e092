/*
 * Same shape as IRestfulService: a request maps asynchronously to an unwrapped response.
 */
using System.Threading.Tasks;

namespace OmmBase.Interfaces
{
    public interface IRestfulServiceThirdParty<in TRequest, TResponse>
    {
        ValueTask<TResponse> GetRestfulContentAsync(TRequest requestItem);
    }
}
