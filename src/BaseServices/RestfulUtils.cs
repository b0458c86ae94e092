/*
 * Builds service URLs through two IEnvs instances created once by static initializers. The gateway
 * environment answers GetPath and GetRootPath, and the RESTful data environment answers
 * GetDataRootPath.
 */
using OmmBase.Interfaces;
using OmmBase.RunningEnv;

namespace OmmBase.BaseServices
{
    public static class RestfulUtils
    {
        private static IEnvs EnvsImplement { get; } = new GatewaysEnvs();
        private static IEnvs DataEnvsImplement { get; } = new RestfulDataEnvs();

        public static string GetPath(string servicePath) => EnvsImplement.GetPath(servicePath);
        public static string GetRootPath(string servicePath) => EnvsImplement.GetRootPath(servicePath);

        public static string GetDataRootPath(string servicePath) => DataEnvsImplement.GetRootPath(servicePath);
    }
}
