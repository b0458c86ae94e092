/*
 * A server address, made of an IP string and a port number.
 */
namespace OmmBase.RunningEnv
{
    public class ServerIpAndPort
    {
        public string IpAddress { get; set; }
        public int Port { get; set; }
    }
}
