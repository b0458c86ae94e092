/*
 * Declares two lookups that each map a service path to a string.
 */
namespace OmmBase.Interfaces
{
    public interface IEnvs
    {
        string GetPath(string servicePath);
        string GetRootPath(string servicePath);
    }
}
