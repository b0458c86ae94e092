/*
 * Holds process-wide server endpoints and URL prefix strings as static, settable properties.
 * Nothing initializes them here, so each stays null until it is assigned.
 */
using OmmBase.Interfaces;

namespace OmmBase.RunningEnv
{
    public static class ServerAddrEnvs
    {
        public static ServerIpAndPort TradingServerAddr
        {
            get; set;
        }

        public static ServerIpAndPort MarketServerAddr
        {
            get; set;
        }

        public static ServerIpAndPort RestfulServerAddr
        {
            get; set;
        }

        public static string RestfulPrefix { get; set; }

        /// <summary>
        /// In RestfulDataEnvs URLs this comes directly before the IP, so it must carry everything
        /// that precedes the address.
        /// </summary>
        public static string RestfulAddrPrefix { get; set; }
    }
}
