/*
 * Carries one parsed OmmProtocol message to MessageArrived handlers; it is set once, at creation.
 */
using System;

namespace OmmBase.BaseServices
{
    public class TcpRecvEventArgs : EventArgs
    {
        public OmmProtocol OmmProtocol { get; init; }
    }
}
