/*
 * Builds REST service URLs from the server settings in ServerAddrEnvs, which are read again on
 * every call.
 */
using OmmBase.Interfaces;
using OmmModels;

namespace OmmBase.RunningEnv
{
    public class GatewaysEnvs:IEnvs
    {
        /// <summary>
        /// The URL is RestfulAddrPrefix, then the address, a colon, the port, a slash,
        /// RestfulPrefix, a slash and the service path.
        /// </summary>
        public string GetPath(string servicePath)
        {
            return ServerAddrEnvs.RestfulAddrPrefix + ServerAddrEnvs.RestfulServerAddr.IpAddress + ":" +
                   ServerAddrEnvs.RestfulServerAddr.Port + "/" + ServerAddrEnvs.RestfulPrefix + "/" + servicePath;
        }

        /// <summary>
        /// Same as GetPath but without RestfulPrefix, so the service path follows the port
        /// directly.
        /// </summary>
        public string GetRootPath(string servicePath)
        {
            return ServerAddrEnvs.RestfulAddrPrefix + ServerAddrEnvs.RestfulServerAddr.IpAddress + ":" +
                   ServerAddrEnvs.RestfulServerAddr.Port + "/" + servicePath;
        }
    }
}
