using System.Threading.Tasks;

namespace OmmBase.Interfaces
{
    public interface IRestfulServiceThought3RdPart<in TRequest, TResponse>
    {
        ValueTask<TResponse> GetRestfulContentAsync(TRequest requestItem);
    }
}
