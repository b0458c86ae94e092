/*
 * Keeps one table from message type to expected body length and answers whether a received body
 * length fits its type. Types mapped to VariableLength pass with any length. A type missing from
 * the table always fails. The table is built once per process, inside a single instance that is
 * created lazily on first use.
 */
using System;
using System.Collections.Generic;
using static OmmBase.OmmProtocol;

namespace OmmBase
{
    /// <summary>
    /// Checks a packet's body length (total length - 32) against the wire length of its message type.
    /// </summary>
    public class OmmProtocolLengthVerify
    {
        /// <summary>
        /// Lazy in its default mode creates the instance once, even when several threads ask for it
        /// first at the same time.
        /// </summary>
        private static readonly Lazy<OmmProtocolLengthVerify> Lazy = new Lazy<OmmProtocolLengthVerify>(() => new OmmProtocolLengthVerify());
        public static OmmProtocolLengthVerify Instance => Lazy.Value;

        /// <summary>
        /// LogonManagement reuses the Logon length. StrategyStatusPublish and Notification accept
        /// any body length.
        /// </summary>
        private readonly Dictionary<MessageTypeEnum, int> _lengths = new Dictionary<MessageTypeEnum, int>
        {
            {MessageTypeEnum.HeartBeat, OmmProtocolLength.HeartBeat},
            {MessageTypeEnum.Logon, OmmProtocolLength.Logon},
            {MessageTypeEnum.LogonResponse, OmmProtocolLength.LogonResponse},
            {MessageTypeEnum.Logout, OmmProtocolLength.Logout},
            {MessageTypeEnum.ResendRequest, OmmProtocolLength.ResendRequest},
            {MessageTypeEnum.SequenceReset, OmmProtocolLength.SequenceReset},
            {MessageTypeEnum.AddOrder, OmmProtocolLength.AddOrder},
            {MessageTypeEnum.CancelOrder, OmmProtocolLength.CancelOrder},
            {MessageTypeEnum.ExecutionReport, OmmProtocolLength.ExecuteReport},
            {MessageTypeEnum.MassCancel, OmmProtocolLength.MassCancel},
            {MessageTypeEnum.MassCancelReport, OmmProtocolLength.MassCancelReport},
            {MessageTypeEnum.AddQuote, OmmProtocolLength.AddQuote},
            {MessageTypeEnum.CancelQuote, OmmProtocolLength.CancelQuote},
            {MessageTypeEnum.QuoteStatusReport, OmmProtocolLength.QuoteStatusReport},
            {MessageTypeEnum.PositionPublish, OmmProtocolLength.PositionPublish},
            {MessageTypeEnum.PortfolioPublish, OmmProtocolLength.PortfolioPublish},
            {MessageTypeEnum.MdSubscription, OmmProtocolLength.MdSubscription},
            {MessageTypeEnum.TradingAccountLogon, OmmProtocolLength.TradingAccountLogon},
            {MessageTypeEnum.TradingAccountLogonResponse, OmmProtocolLength.TradingAccountLogonResponse},
            {MessageTypeEnum.MdsMsgTypeTopOfBook, OmmProtocolLength.MdsMsgTypeTopOfBook},
            {MessageTypeEnum.MdsMsgTypeMarketTrade, OmmProtocolLength.MdsMsgTypeMarketTrade},
            {MessageTypeEnum.MdsMsgTypeMarketQuote, OmmProtocolLength.MdsMsgTypeMarketQuote},
            {MessageTypeEnum.MdsMsgTypeRfq, OmmProtocolLength.MdsMsgTypeRfq},
            {MessageTypeEnum.MsgOrderInfo, OmmProtocolLength.MsgOrderInfo},
            {MessageTypeEnum.StrategyStatusPublish, OmmProtocolLength.VariableLength},
            {MessageTypeEnum.LogonManagement, OmmProtocolLength.Logon},
            {MessageTypeEnum.Notification, OmmProtocolLength.VariableLength},
        };

        public bool VerifyLength(byte messageType, int bodyLength)
        {
            // Casting a byte that names no enum member still gives an enum value. The lookup then
            // misses and the method returns false rather than throwing.
            if (!_lengths.TryGetValue((MessageTypeEnum) messageType, out var length)) return false;
            // For example, a type mapped to 40 passes only with bodyLength 40. A variable-length
            // type passes with any bodyLength, even 0 or a negative one.
            return length == OmmProtocolLength.VariableLength || length == bodyLength;
        }
    }
}
