/*
 * A contract for an async call that maps a request to a response.
 */
using System.Threading.Tasks;

namespace OmmBase.Interfaces
{
    public interface IRestfulService<in TRequest, TResponse>
    {
        ValueTask<TResponse> GetRestfulContentAsync(TRequest requestItem);
    }
}
