/*
 * Integer lengths for the packet header and each message type, kept as constants. Many are written
 * as a sum with 7, so the value is the total: Logon is 7+253 = 260 and CancelOrder is 251+7 = 258.
 */
namespace OmmBase
{
    public static class OmmProtocolLength
    {
        public const int PacketHeader = 32;
        public const int HeartBeat = 0;
        public const int Logon = 7+253;
        public const int LogonResponse = 7+192;
        public const int Logout = 7+58;
        public const int ResendRequest = 8;
        public const int SequenceReset = 5;
        public const int AddOrder = 162;
        public const int CancelOrder = 251+7;
        public const int ExecuteReport = 7+458;
        public const int MassCancel = 91+7;
        public const int MassCancelReport = 7+231;
        public const int AddQuote = 7+356;
        public const int CancelQuote = 7+126;
        public const int QuoteStatusReport = 7+419;
        public const int PositionPublish = 148;
        public const int TradingAccountLogon = 278 + 7;
        public const int TradingAccountLogonResponse = 23 + 7;
        public const int MdSubscription = 34;
        public const int MdsMsgTypeMarketQuote = 7+238;
        public const int MdsMsgTypeMarketTrade = 45 + 7;
        public const int MdsMsgTypeTopOfBook = 7+150;
        /// <summary>
        /// This is the only negative constant here, so it can never equal a real length.
        /// </summary>
        public const int VariableLength = -255;
        public const int MdsMsgTypeRfq = 7 + 73;
        public const int MsgOrderInfo = 374 + 7;
        public const int PortfolioPublish = 176;

    }
}
