/*
 * Round-trips OMM packets through BuildFullProtocolBytes and FromBytes, checking that header
 * fields and typed bodies survive. It also tests the fixed-width string encoder and the per-type
 * body length check. The layout used here is a 32-byte header followed by the body, with the
 * message type byte at index 3.
 */
using System;
using Xunit;
using static OmmBase.OmmProtocol;

namespace OmmBase.Tests
{
    public class ProtocolTests
    {
        private static OmmProtocol RoundTrip(MessageTypeEnum type, Kaitai.KaitaiStruct body) => RoundTrip(type, body, out _);

        /// <summary>
        /// Fills every header field, encodes, decodes and compares each header value. MessageLength
        /// read back must equal the whole packet length, and the body length given to VerifyLength
        /// is the total minus the 32 header bytes. The out overload hands the raw bytes to callers
        /// that decode a body themselves.
        /// </summary>
        private static OmmProtocol RoundTrip(MessageTypeEnum type, Kaitai.KaitaiStruct body, out byte[] bytes)
        {
            var packet = new OmmProtocol
            {
                StartOfMessage = 2, MessageType = (byte) type, GroupId = 7, UserId = 42, SendingTime = 123456789, MessageBody = body
            };
            bytes = packet.BuildFullProtocolBytes();
            var read = FromBytes(bytes);
            Assert.Equal(bytes.Length, read.MessageLength);
            Assert.Equal(2, read.StartOfMessage);
            Assert.Equal(type, read.MessageTypeEnumValue);
            Assert.Equal(7, read.GroupId);
            Assert.Equal(42, read.UserId);
            Assert.Equal(123456789, read.SendingTime);
            Assert.True(OmmProtocolLengthVerify.Instance.VerifyLength(bytes[3], bytes.Length - 32));
            return read;
        }

        [Fact]
        public void PacketsBuiltAreReadBack()
        {
            var logon = (Logon) RoundTrip(MessageTypeEnum.Logon, new Logon
            {
                ExpectNextSeqNo = -1, GroupName = "desk", UserName = "trader", Password = "secret", NewPassword = ""
            }).MessageBody;
            Assert.Equal(("desk", "trader", "secret", -1), (logon.GroupName, logon.UserName, logon.Password, logon.ExpectNextSeqNo));

            var order = (AddOrder) RoundTrip(MessageTypeEnum.AddOrder, new AddOrder
            {
                SecurityId = "F2912-C-4000", Price = 1234500, OrderQty = 3, ClOrdId = "c1", Side = SideEnum.Sell,
                OrdType = 2, AccountId = 1, FundId = 2, PortfolioId = 3, StrategyId = 4, BrokerId = "b", LocalAccount = "acc"
            }).MessageBody;
            Assert.Equal(("F2912-C-4000", 1234500L, 3, "c1", SideEnum.Sell), (order.SecurityId, order.Price, order.OrderQty, order.ClOrdId, order.Side));
            Assert.Equal((1u, 2u, 3u, 4u, "acc"), (order.AccountId, order.FundId, order.PortfolioId, order.StrategyId, order.LocalAccount));

            // the client's reader leaves MdSubscription bodies (which only a server receives) unread
            Assert.Null(RoundTrip(MessageTypeEnum.MdSubscription, new MdSubscription
            {
                ProductId = "all", SubscribeType = SubscribeType.Subscribe, MdType = MessageTypeEnum.MdsMsgTypeTopOfBook
            }, out var bytes).MessageBody);
            // Decodes the body directly by skipping the 32 header bytes, since the client reader
            // returned a null MessageBody for this type.
            var subscription = new MdSubscription(new Kaitai.KaitaiStream(bytes[32..]));
            Assert.Equal(("all", SubscribeType.Subscribe, MessageTypeEnum.MdsMsgTypeTopOfBook),
                (subscription.ProductId, subscription.SubscribeType, subscription.MdType));
        }

        [Fact]
        public void StringLongerThanItsFieldIsRefused()
        {
            // A short string is right-padded with zero bytes to the field width, and a longer one
            // throws. Assert.Throws matches the exact Exception type, not a subclass.
            Assert.Equal(new byte[] {(byte) 'a', (byte) 'b', 0, 0}, StringToBytes("ab", 4));
            Assert.Throws<Exception>(() => StringToBytes("abcde", 4));
        }

        [Fact]
        public void LengthVerifyKnowsEachTypesWireLength()
        {
            var verify = OmmProtocolLengthVerify.Instance;
            // The length check is exact: 245 passes for a market quote body and 244 fails. An
            // unknown type byte such as 99 is refused.
            Assert.True(verify.VerifyLength((byte) MessageTypeEnum.MdsMsgTypeMarketQuote, 245));
            Assert.False(verify.VerifyLength((byte) MessageTypeEnum.MdsMsgTypeMarketQuote, 244));
            Assert.True(verify.VerifyLength((byte) MessageTypeEnum.Notification, 37));
            Assert.False(verify.VerifyLength(99, 10));
        }
    }
}
