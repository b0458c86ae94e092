/*
 * Builds RESTful URLs from the static ServerAddrEnvs settings and a fixed port. The settings are
 * read on every call, so they must be assigned before either method runs.
 */
using OmmBase.Interfaces;

namespace OmmBase.RunningEnv
{
    public class RestfulDataEnvs : IEnvs
    {
        const int DataPort = 8055;
        public string GetPath(string servicePath)
        {
            return $"{ServerAddrEnvs.RestfulAddrPrefix}{ServerAddrEnvs.RestfulServerAddr.IpAddress}:{DataPort}/" +
                $"{ServerAddrEnvs.RestfulPrefix}/{servicePath}";
        }

        /// <summary>
        /// Same as GetPath but without the RestfulPrefix segment, giving
        /// "{AddrPrefix}{Ip}:8055/{servicePath}".
        /// </summary>
        public string GetRootPath(string servicePath)
        {
            return $"{ServerAddrEnvs.RestfulAddrPrefix}{ServerAddrEnvs.RestfulServerAddr.IpAddress}:{DataPort}/" +
                $"{servicePath}";
        }
    }
}
