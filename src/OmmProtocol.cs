/*
 * Parses and builds binary frames made of a fixed 32-byte header and a message body whose layout
 * depends on the header's type byte. Reading starts in the OmmProtocol stream constructor. It
 * pulls the header fields in wire order, then passes the same KaitaiStream to the nested body
 * class for that type, with itself as parent and root, so the body reads on from the first byte
 * after the header. Writing runs the other way. A caller fills an OmmProtocol and a body object
 * through setters. BuildFullProtocolBytes serializes the body, stores the total length in
 * MessageLength, writes the header and joins both into one array. StringToBytes and BytesToString
 * convert between strings and the zero-padded fixed-width ASCII fields used in both directions.
 */
using System;
using Kaitai;
using System.IO;
using Newtonsoft.Json;
using System.Text;
using NLog;

namespace OmmBase
{
    /// <summary>
    /// Root record of one frame. It holds the ten header fields and the parsed or caller-supplied
    /// body, along with the static string helpers and the per-type builders. Nested message classes
    /// each read their own fixed layout. When _read creates a body, it passes this object in as
    /// both parent and root, so every parsed body can reach back to the header that introduced it.
    /// </summary>
    public class OmmProtocol : KaitaiStruct
    {
        /// <summary>
        /// Class logger. It is written to only when StringToBytes meets an over-long string while
        /// the exception switch is off.
        /// </summary>
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Process-wide switch read by StringToBytes. When true, an over-long string throws. When
        /// false, a warning is logged and the string is truncated to its field width. It is static,
        /// so changing it affects every builder on every thread at once, not just the frame being
        /// built.
        /// </summary>
        public static bool ENABLE_STRING_LENGTH_EXCEPTION { get; set; } = true;

        /// <summary>
        /// Creates an empty instance with no stream and reads nothing. It is meant for building an
        /// outgoing frame by setting properties and a body. M_Root stays null here because only the
        /// stream constructor assigns the root.
        /// </summary>
        public OmmProtocol()
        {
        }

        /// <summary>
        /// Opens the named file as a stream and parses one frame from its first byte. Any bytes
        /// after that frame's header and fixed body are left unread.
        /// </summary>
        public static OmmProtocol FromFile(string fileName)
        {
            return new OmmProtocol(new KaitaiStream(fileName));
        }

        /// <summary>
        /// Parses a frame while the object is being constructed. The enum cache flag is cleared
        /// before reading, so MessageTypeEnumValue is computed from the freshly read type byte the
        /// first time it is asked for.
        /// </summary>
        public OmmProtocol(KaitaiStream p__io, KaitaiStruct p__parent = null, OmmProtocol p__root = null) : base(p__io)
        {
            m_parent = p__parent;
            // With no root passed in, the object becomes its own root. After a top-level stream
            // parse M_Root is therefore never null, and every body created below receives this
            // object as root.
            m_root = p__root ?? this;
            f_messageTypeEnumValue = false;
            // Reading happens inside the constructor, so a stream too short for the header or body
            // throws out of construction and no partly filled frame is returned.
            _read();
        }

        /// <summary>
        /// Reads the header in wire order, each integer little-endian. The fields are a 1-byte
        /// start marker, 2-byte length, 1-byte type, 4-byte sequence number, 2-byte group, 4-byte
        /// user, 8-byte sending time, 1-byte resend flag, 8-byte original sending time and 1
        /// reserved byte: 32 bytes in all. BuildBaseProtocolBytes must write the same order and
        /// widths byte for byte, or frames built here will not parse back.
        /// </summary>
        private void _read()
        {
            // The start marker is stored as read; the parser does not require any particular value
            // here.
            _startOfMessage = m_io.ReadU1();
            // The length is stored but never used to limit the body read. The body class consumes
            // exactly its own fixed layout from the same stream, whatever this number says, and
            // trailing bytes beyond that layout are ignored.
            _messageLength = m_io.ReadU2le();
            _messageType = m_io.ReadU1();
            _seqNumber = m_io.ReadS4le();
            _groupId = m_io.ReadS2le();
            _userId = m_io.ReadS4le();
            _sendingTime = m_io.ReadS8le();
            _possibleResending = m_io.ReadU1();
            _origSendingTime = m_io.ReadS8le();
            _reserved = m_io.ReadU1();
            // Chooses the body class from the raw type byte. A type with no case here, such as 0
            // or 50, leaves MessageBody null and reads nothing more. The stream then stops right
            // after the 32-byte header.
            switch (MessageType)
            {
                case 14:
                    {
                        // Every case hands on the same stream, so the body starts at offset 32 of
                        // the frame. Each body also receives this header as parent and the shared
                        // root.
                        _messageBody = new PositionPublish(m_io, this, m_root);
                        break;
                    }
                case 10:
                    {
                        _messageBody = new MassCancelReport(m_io, this, m_root);
                        break;
                    }
                case 17:
                    {
                        _messageBody = new TradingAccountLogon(m_io, this, m_root);
                        break;
                    }
                case 4:
                    {
                        _messageBody = new ResendRequest(m_io, this, m_root);
                        break;
                    }
                case 6:
                    {
                        _messageBody = new AddOrder(m_io, this, m_root);
                        break;
                    }
                case 20:
                    {
                        _messageBody = new MdsMsgTypeMarketTrade(m_io, this, m_root);
                        break;
                    }
                case 7:
                    {
                        _messageBody = new CancelOrder(m_io, this, m_root);
                        break;
                    }
                case 1:
                    {
                        _messageBody = new Logon(m_io, this, m_root);
                        break;
                    }
                case 13:
                    {
                        _messageBody = new QuoteStatusReport(m_io, this, m_root);
                        break;
                    }
                // Type 100 is read with the same 260-byte layout as type 1: one 4-byte sequence
                // number followed by four 64-byte strings.
                case 100:
                    {
                        _messageBody = new Logon(m_io, this, m_root);
                        break;
                    }
                case 11:
                    {
                        _messageBody = new AddQuote(m_io, this, m_root);
                        break;
                    }
                case 12:
                    {
                        _messageBody = new CancelQuote(m_io, this, m_root);
                        break;
                    }
                case 3:
                    {
                        _messageBody = new Logout(m_io, this, m_root);
                        break;
                    }
                case 5:
                    {
                        _messageBody = new SequenceReset(m_io, this, m_root);
                        break;
                    }
                case 19:
                    {
                        _messageBody = new MdsMsgTypeTopOfBook(m_io, this, m_root);
                        break;
                    }
                case 23:
                    {
                        _messageBody = new MsgOrderInfo(m_io, this, m_root);
                        break;
                    }
                case 15:
                    {
                        _messageBody = new PortfolioPublish(m_io, this, m_root);
                        break;
                    }
                case 8:
                    {
                        _messageBody = new ExecutionReport(m_io, this, m_root);
                        break;
                    }
                case 9:
                    {
                        _messageBody = new MassCancel(m_io, this, m_root);
                        break;
                    }
                case 21:
                    {
                        _messageBody = new MdsMsgTypeMarketQuote(m_io, this, m_root);
                        break;
                    }
                case 18:
                    {
                        _messageBody = new TradingAccountLogonResponse(m_io, this, m_root);
                        break;
                    }
                case 2:
                    {
                        _messageBody = new LogonResponse(m_io, this, m_root);
                        break;
                    }
                case 111:
                    {
                        _messageBody = new Notification(m_io, this, m_root);
                        break;
                    }
                case 25:
                    {
                        _messageBody = new StrategyStatusPublish(m_io, this, m_root);
                        break;
                    }
                case 22:
                    {
                        _messageBody = new MdsMsgTypeRfq(m_io, this, m_root);
                        break;
                    }
                // Type 16 has a body class in this file, MdSubscription, but this case creates
                // none. A received type-16 frame therefore ends up with a null MessageBody, just
                // like an unknown type.
                case 16:
                    {
                        break;
                    }
                // Type 24 has no member in MessageTypeEnum. It is matched only to read nothing,
                // which again leaves the body null.
                case 24:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Set once MessageTypeEnumValue has computed and cached its value; only the stream
        /// constructor clears it.
        /// </summary>
        private bool f_messageTypeEnumValue;
        /// <summary>
        /// Cached enum form of the type byte, valid only while the flag above is true.
        /// </summary>
        private MessageTypeEnum _messageTypeEnumValue;

        /// <summary>
        /// MessageType Enum
        /// </summary>
        public MessageTypeEnum MessageTypeEnumValue
        {
            // Casts the raw byte to the enum on first access and returns the cached copy
            // afterwards. The cache is never refreshed, so setting MessageType after the first
            // read of this property leaves it reporting the earlier type. A byte with no named
            // member, such as 24, still casts without error and shows as a bare number.
            get
            {
                if (f_messageTypeEnumValue)
                    return _messageTypeEnumValue;
                _messageTypeEnumValue = (MessageTypeEnum)MessageType;
                f_messageTypeEnumValue = true;
                return _messageTypeEnumValue;
            }
        }

        private byte _startOfMessage;
        private ushort _messageLength;
        private byte _messageType;
        private int _seqNumber;
        private short _groupId;
        private int _userId;
        private long _sendingTime;
        private byte _possibleResending;
        private long _origSendingTime;
        private byte _reserved;
        /// <summary>
        /// Holds whichever nested class matched the type byte. It is typed as the common base, so
        /// callers must test or cast it. BuildFullProtocolBytes dispatches on its runtime class.
        /// </summary>
        private KaitaiStruct _messageBody;
        /// <summary>
        /// Root frame of this object tree. It is this object after a top-level stream parse and
        /// null for an instance made with the empty constructor.
        /// </summary>
        private OmmProtocol m_root;
        private KaitaiStruct m_parent;
        /// <summary>
        /// Header width written by BuildBaseProtocolBytes: 1+2+1+4+2+4+8+1+8+1 = 32.
        /// BuildFullProtocolBytes adds it to the body size to get MessageLength, and the header
        /// copy always ends exactly at this offset.
        /// </summary>
        private const int PACKET_HEADER_LENGTH = 32;

        /// <summary>
        /// To specify start of message
        /// </summary>
        public byte StartOfMessage { get => _startOfMessage; set => _startOfMessage = value; }

        /// <summary>
        /// The total packet length
        /// </summary>
        public ushort MessageLength { get => _messageLength; set => _messageLength = value; }

        /// <summary>
        /// Specify the specific message type, refer to MessageType for valid types
        /// </summary>
        public byte MessageType { get => _messageType; set => _messageType = value; }

        /// <summary>
        /// To ensure always processing sequence according to Send Sequence
        /// </summary>
        public int SeqNumber { get => _seqNumber; set => _seqNumber = value; }

        /// <summary>
        /// To specify to which group the user belongs to, that's distributed by Admin module
        /// </summary>
        public short GroupId { get => _groupId; set => _groupId = value; }

        /// <summary>
        /// To specify which user is requesting the message
        /// </summary>
        public int UserId { get => _userId; set => _userId = value; }

        /// <summary>
        /// UTC format time for sending the message
        /// </summary>
        public long SendingTime { get => _sendingTime; set => _sendingTime = value; }

        /// <summary>
        /// Whether the message is a re-transmit attempt or not
        /// </summary>
        public byte PossibleResending { get => _possibleResending; set => _possibleResending = value; }

        /// <summary>
        /// Original application provided UTC timestamp
        /// </summary>
        public long OrigSendingTime { get => _origSendingTime; set => _origSendingTime = value; }

        /// <summary>
        /// reserved for the future
        /// </summary>
        public byte Reserved { get => _reserved; set => _reserved = value; }
        /// <summary>
        /// Body read from the stream or set by the caller before building. Its class, not the
        /// header's type byte, chooses the builder. Each builder then throws if the header type
        /// disagrees with that class.
        /// </summary>
        public KaitaiStruct MessageBody { get => _messageBody; set => _messageBody = value; }

        /// <summary>
        /// Hidden from Newtonsoft.Json because the root of a parsed frame is the object itself.
        /// Serializing it would lead straight back into the same object and loop.
        /// </summary>
        [JsonIgnore]
        public OmmProtocol M_Root
        {
            get { return m_root; }
        }

        /// <summary>
        /// Also hidden from JSON. For a top-level parse it is whatever parent was passed in, null
        /// by default, and it may point into an enclosing structure.
        /// </summary>
        [JsonIgnore]
        public KaitaiStruct M_Parent
        {
            get { return m_parent; }
        }
        #region user functions

        /// <summary>
        /// Load OMM protocol from bytes
        /// </summary>
        /// <param name="bytes"> data bytes</param>
        /// <returns> OMM generated class </returns>
        public static OmmProtocol FromBytes(byte[] bytes)
        {
            // Wraps the array in a stream and parses one frame from index 0. An array shorter than
            // the header plus the selected body's layout makes the constructor throw. Extra
            // trailing bytes are ignored, so only the first frame in a buffer of several is read.
            return new OmmProtocol(new KaitaiStream(bytes));
        }

        /// <summary>
        /// Convert string to ASCII bytes, with default length 64
        /// </summary>
        public static byte[] StringToBytes(string item, int defaultLength = 64)
        {
            // A null string is treated as empty, which gives an all-zero field of the requested
            // width.
            if (item == null)
                item = string.Empty;
            // Encoding.ASCII replaces characters outside the 7-bit range with '?' instead of
            // failing, so non-ASCII text is sent as question marks rather than rejected.
            byte[] tmp = Encoding.ASCII.GetBytes(item);
            // Handles over-long input. With the static switch on, the call throws and nothing is
            // returned. With it off, a warning is logged and the bytes past defaultLength are
            // dropped below. For example, a 70-character user name in a default 64-byte field
            // keeps only its first 64 bytes.
            if (tmp.Length > defaultLength)
            {
                if (ENABLE_STRING_LENGTH_EXCEPTION)
                    throw new Exception($"String of length {tmp.Length} larger than protocol designed! Processing failed!");
                else
                    Log.Warn($"String of length {tmp.Length} larger than protocol designed! Processing failed!");
            }
            // The result is always exactly defaultLength bytes, zero-filled after the text, so
            // each field keeps its fixed wire width. Example: "AB" with width 4 gives 41 42 00 00.
            // A string that fills the width exactly carries no terminating zero, and readers
            // depend on the fixed width to stop there.
            byte[] output = new byte[defaultLength];
            // Math.Min keeps the copy inside the output when the text is longer, which is what
            // makes the warn-and-continue path truncate instead of overrun.
            Array.Copy(tmp, output, Math.Min(tmp.Length, defaultLength));
            return output;
        }

        public static string BytesToString(byte[] item)
        {
            // Scans for the first zero byte and decodes only the bytes before it. For example, 41
            // 42 00 43 gives "AB", and an array with no zero decodes in full. A null array throws
            // at the Length access.
            int i = 0;
            for (; i < item.Length; i++)
                if (item[i] == 0)
                    break;
            // The range copies the leading i bytes into a new array. When the very first byte is
            // zero, i is 0 and the result is an empty string.
            var barr = item[..i];
            return Encoding.ASCII.GetString(barr);
        }

        /// <summary>
        /// To Build OMM Packet Base Protocol Bytes
        /// </summary>
        /// <returns>Packet without Message Body</returns>
        public byte[] BuildBaseProtocolBytes()
        {
            // Writes the header fields in the same order and widths that _read consumes, giving 32
            // bytes. BitConverter.GetBytes takes its width from the field's declared type: 2 bytes
            // for short and ushort, 4 for int, 8 for long. Changing a field's integer type
            // therefore changes the header size. MessageLength is written as currently held, so a
            // direct caller must set it first; BuildFullProtocolBytes does.
            using var ms = new MemoryStream();
            // Single-byte fields go straight to the stream. Multi-byte fields go through
            // BitConverter.GetBytes, whose byte order follows the host, while _read takes them as
            // little-endian.
            ms.WriteByte(this._startOfMessage);
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._messageLength));
            ms.WriteByte(this._messageType);
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._seqNumber));
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._groupId));
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._userId));
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._sendingTime));
            ms.WriteByte(this._possibleResending);
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(this._origSendingTime));
            ms.WriteByte(this._reserved);
            return ms.ToArray();
        }

        /// <summary>
        /// To Build Full OMM Protocol Bytes, with Base Protocol Bytes and Custom Message Protocol Bytes
        /// </summary>
        /// <exception cref="ArgumentException"> MessageBody MessageType and MessageType in Base Protocol mismatch </exception>
        /// <returns> Full Packet </returns>
        public byte[] BuildFullProtocolBytes()
        {
            // A body is required, so a header-only message such as type 0 cannot be built through
            // this method and throws here.
            if (this.MessageBody == null)
                throw new ArgumentException("MESSAGE WITH NULL BODY FOUND!");

            // Switches on the body's runtime class. Each builder then compares the header's
            // MessageType with the enum value for its class and throws ArgumentException on a
            // mismatch, so MessageType must be set to match before calling. Body classes with no
            // builder here, such as ExecutionReport or Notification, fall to the default arm and
            // throw NotSupportedException. The arms mix byte[] and Array, so customBytes is typed
            // as Array.
            var customBytes = this._messageBody switch
            {
                Logon => this.BuildLogon((Logon)_messageBody),
                Logout => this.BuildLogout((Logout)_messageBody),
                ResendRequest => this.BuildResendRequest((ResendRequest)_messageBody),
                SequenceReset => this.BuildSequenceReset((SequenceReset)_messageBody),
                AddOrder => this.BuildAddOrder((AddOrder)_messageBody),
                CancelOrder => this.BuildCancelOrder((CancelOrder)_messageBody),
                AddQuote => this.BuildAddQuote((AddQuote)_messageBody),
                MassCancel => this.BuildMassCancel((MassCancel)_messageBody),
                CancelQuote => this.BuildCancelQuote((CancelQuote)_messageBody),
                TradingAccountLogon => this.BuildTradingAccountLogon((TradingAccountLogon)_messageBody),
                MdSubscription => this.BuildMdSubscription((MdSubscription)_messageBody),
                _ => throw new NotSupportedException("MESSAGE TYPE UNKNOWN!"),
            };
            // The length counts header plus body. Example: a Logout body is 64 + 1 = 65 bytes, so
            // MessageLength becomes 97. This overwrites any length the caller set or a parse left
            // behind. The largest body built here, AddQuote at 363 bytes, gives 395, well inside
            // the ushort range.
            _messageLength = (ushort)(customBytes.Length + PACKET_HEADER_LENGTH);
            // The header is built after the length is set, because it copies that field into
            // offsets 1 and 2. Swapping these two steps would send the stale length.
            var baseBytes = this.BuildBaseProtocolBytes();

            // Sized from the new length. Since the header is always 32 bytes, the two copies below
            // fill the array exactly, with no gap or overflow.
            byte[] output = new byte[_messageLength];
            // Header occupies offsets 0 through 31.
            Array.Copy(baseBytes, output, baseBytes.Length);
            // Body starts at offset 32, right after the header.
            Array.Copy(customBytes, 0, output, baseBytes.Length, customBytes.Length);
            return output;
        }
        #endregion
        #region Build Bytes
        /// <summary>
        /// Produces a 34-byte body, 66 bytes with the header: the product id in a 32-byte ASCII
        /// field, then one byte each for the subscribe flag and the requested message type. It
        /// returns Array rather than byte[]. The caller uses only Length and Array.Copy on the
        /// result, so either type works there.
        /// </summary>
        public Array BuildMdSubscription(MdSubscription messageBody)
        {
            // The check reads the header field, not the body. A body therefore cannot be sent
            // under another type unless the caller also changes MessageType, and then the check
            // rejects it.
            if (_messageType != (byte)MessageTypeEnum.MdSubscription)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.ProductId, 32));
            ms.WriteByte((byte)messageBody.SubscribeType);
            ms.WriteByte((byte)messageBody.MdType);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the same 260-byte layout that Logon reads, 292 bytes with the header. The 4-byte
        /// expected sequence number comes first, then group name, user name, password and new
        /// password, each zero-padded to 64 ASCII bytes. A null or empty new password becomes 64
        /// zero bytes. Only header type 1 is accepted here, although the parser also reads type 100
        /// into a Logon.
        /// </summary>
        public byte[] BuildLogon(Logon messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.Logon)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.ExpectNextSeqNo));
            ForOldDotnetMsWrite(ms, StringToBytes(messageBody.GroupName));
            ForOldDotnetMsWrite(ms, StringToBytes(messageBody.UserName));
            ForOldDotnetMsWrite(ms, StringToBytes(messageBody.Password));
            ForOldDotnetMsWrite(ms, StringToBytes(messageBody.NewPassword));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 65-byte body: the logout text padded to 64 bytes, then the session status as
        /// one byte. The largest status value, 100, fits in that byte unchanged.
        /// </summary>
        public byte[] BuildLogout(Logout messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.Logout)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LogoutText));
            ms.WriteByte((byte)messageBody.SessionStatus);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds an 8-byte body: the begin and end sequence numbers as 4-byte ints, in the order
        /// ResendRequest reads them. With the header the frame is 40 bytes. The values are written
        /// as given, with no relation between them enforced.
        /// </summary>
        public byte[] BuildResendRequest(ResendRequest messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.ResendRequest)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.BeginSeqNo));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.EndSeqNo));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 5-byte body: the new sequence number as a 4-byte int, then the gap-fill flag
        /// byte unchanged. With the header the frame is 37 bytes.
        /// </summary>
        public byte[] BuildSequenceReset(SequenceReset messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.SequenceReset)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.NewSeqNo));
            ms.WriteByte(messageBody.GapFillFlag);
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 162-byte body, 194 bytes with the header, matching AddOrder._read field for
        /// field. Layout: 32-byte security id, 4-byte MIC code, 8-byte price, 4-byte quantity,
        /// 64-byte client order id, side and order-type bytes, four 4-byte ids, then single bytes
        /// for time in force, position effect, max price levels and account source. It ends with an
        /// 8-byte broker id and a 20-byte local account. Changing any width here without the reader
        /// breaks round-tripping.
        /// </summary>
        public byte[] BuildAddOrder(AddOrder messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.AddOrder)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.SecurityId, 32));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.MicCode, 4));
            // Price is the scaled 8-byte integer described on AddOrder.Price, so a price of 1.5
            // goes on the wire as 150000000.
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.Price));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.OrderQty));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.ClOrdId));
            ms.WriteByte((byte)messageBody.Side);
            ms.WriteByte(messageBody.OrdType);
            // The four ids are uint on AddOrder, so each writes 4 bytes, matching the unsigned
            // reads on the other side.
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.AccountId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.FundId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.PortfolioId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.StrategyId));
            ms.WriteByte((byte)messageBody.TimeInForce);
            ms.WriteByte((byte)messageBody.PositionEffect);
            ms.WriteByte(messageBody.MaxPriceLevels);
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 258-byte body, 290 bytes with the header, in CancelOrder's read order. The
        /// 64-byte order id comes first and the 20-byte local account last. The MIC code and
        /// account source come before the broker and security ids here, which is a different order
        /// from AddOrder.
        /// </summary>
        public byte[] BuildCancelOrder(CancelOrder messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.CancelOrder)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.OrderId));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.MicCode, 4));
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.SecurityId, 32));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.ClordId));
            // Both client order ids use the default 64-byte width, matching the two 64-byte reads
            // in CancelOrder.
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.OrigClordId));
            ms.WriteByte((byte)messageBody.Side);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 98-byte body, 130 bytes with the header. Layout: request type byte, 4-byte
        /// cancel id, 64-byte client order id, account source byte, 8-byte broker id and 20-byte
        /// local account.
        /// </summary>
        public byte[] BuildMassCancel(MassCancel messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.MassCancel)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            ms.WriteByte((byte)messageBody.MassCancelRequestType);
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.CancelUniqueId));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.ClOrdId));
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 133-byte body, 165 bytes with the header. Layout: 32-byte security id, 4-byte
        /// MIC, 64-byte quote message id, 4-byte account id, account source byte, 8-byte broker id
        /// and 20-byte local account.
        /// </summary>
        public byte[] BuildCancelQuote(CancelQuote messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.CancelQuote)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.SecurityId, 32));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.MicCode, 4));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.QuoteMsgId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.AccountId));
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the largest body here, 363 bytes, 395 with the header. Bid fields come before
        /// offer fields, each as a 64-byte id, an 8-byte price and a 4-byte size. Then come four
        /// 4-byte ids, two position-effect bytes, the account source byte, broker id, local account
        /// and a trailing 64-byte quote request id. This order must stay in step with
        /// AddQuote._read.
        /// </summary>
        public byte[] BuildAddQuote(AddQuote messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.AddQuote)
                throw new ArgumentException("MessageType Incorrect!");

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.SecurityId, 32));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.MicCode, 4));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.QuoteMsgId));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BidId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.BidPx));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.BidSize));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.OfferId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.OfferPx));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.OfferSize));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.AccountId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.FundId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.PortfolioId));
            this.ForOldDotnetMsWrite(ms, BitConverter.GetBytes(messageBody.StrategyId));
            ms.WriteByte((byte)messageBody.BidPositionEffect);
            ms.WriteByte((byte)messageBody.OfferPositionEffect);
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.QuoteReqId));
            return ms.ToArray();
        }

        /// <summary>
        /// Builds a 285-byte body, 317 with the header: 20-byte local account, account source byte,
        /// 8-byte broker id and a 256-byte password field, the widest string field in this file. On
        /// a type mismatch, this builder alone names messageBody as the bad argument.
        /// </summary>
        public byte[] BuildTradingAccountLogon(TradingAccountLogon messageBody)
        {
            if (_messageType != (byte)MessageTypeEnum.TradingAccountLogon)
                throw new ArgumentException("MessageType Incorrect!", nameof(messageBody));

            using var ms = new MemoryStream();
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.LocalAccount, 20));
            ms.WriteByte((byte)messageBody.AcctIdSource);
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.BrokerId, 8));
            this.ForOldDotnetMsWrite(ms, StringToBytes(messageBody.Password, 256));
            return ms.ToArray();
        }

        /// <summary>
        /// Backward compatible for .net framework 4.5
        /// </summary>
        private void ForOldDotnetMsWrite(MemoryStream ms, byte[] content)
        {
            // Appends the whole array at the stream's current position. Every caller here uses a
            // fresh MemoryStream and writes in sequence, so that position is always the end. A
            // null array would throw.
            ms.Write(content, 0, content.Length);
        }
        #endregion
        #region classes
    
        /// <summary>
        ///  0=Simulator 1=CTP 2=FEMAS 3=ESUNNY 4=XONE
        /// </summary>
        public enum AcctIdSourceEnum
        {
            /// <summary>
            /// Sent and read as a single byte. When parsed, values outside 0 to 4 still cast into
            /// the enum without error and show as bare numbers.
            /// </summary>
            Simulator = 0,
            Ctp = 1,
            Femas = 2,
            Esunny = 3,
            Xone = 4,
        }

        /// <summary>
        ///  0=New 4=Canceled 8=Rejected C=Expired F=Filled Updated H=Trade Cancel X=Cancel Reject
        /// </summary>
        public enum ExecTypeEnum
        {
            /// <summary>
            /// Each value is the ASCII code of the character in the summary; for example 48 is '0'
            /// and 67 is 'C'. The single byte on the wire is therefore that printable character.
            /// </summary>
            New = 48,
            Cancelled = 52,
            Rejected = 56,
            Expired = 67,
            Trade = 70,
            TradeCancel = 72,
            CancelReject = 88,
        }

        /// <summary>
        ///  0=Cancel all orders of a specific GroupID 1=Cancel all orders of a specific UserID 2=Cancel all orders of a specific Account ID 3=Cancel all orders of a specific FundID 4=Cancel all orders of a specific SecurityID 5=Cancel all orders of a specific PortfolioID 6=Cancel all orders of a specific StrategyID
        /// </summary>
        public enum MassCancelRequestTypeEnum
        {
            /// <summary>
            /// Written as one byte by BuildMassCancel and read back the same way by MassCancel and
            /// MassCancelReport.
            /// </summary>
            CancelByGroupId = 0,
            CancelByUserId = 1,
            CancelByAccountId = 2,
            CancelByFundId = 3,
            CancelBySecurityId = 4,
            CancelByPortfolioId = 5,
            CancelByStrategyId = 6,
        }

        /// <summary>
        ///  0=HEART_BEAT 1=LOGON 2=LOGON_RESPONSE 3=LOGOUT 4=RESEND_REQUEST 5=SEQUENCE_RESET 6=ADD_ORDER 7=CANCEL_ORDER 8=EXECUTION_REPORT 9=MASS_CANCEL 10=MASS_CANCEL_REPORT 11=ADD_QUOTE 12=CANCEL_QUOTE 13=QUOTE_STATUS_REPORT 14=POSITION_PUBLISH 15=PORTFOLIO_PUBLISH 16=MD_SUBSCRIPTION 17=TRADING_ACCOUNT_LOGON 18=TRADING_ACCOUNT_LOGON_RRESPONSE 19=MDS_MSG_TYPE_TOP_OF_BOOK 20=MDS_MSG_TYPE_MARKET_TRADE 21=MDS_MSG_TYPE_MARKET_QUOTE 22=MDS_MSG_TYPE_RFQ 23=MSG_ORDER_INFO 25=STRATEGY_STATUS_PUBLISH 50=ADD_USER_GROUP 51=ADD_USER 52=ADD_ACCOUNT 53=ADD_FUND_PRODUCT 54=ADD_PORTFOLIO 55=ADD_STRATEGY 56=START_STRATEGY 57=STOP_STRATEGY 58=UPDATE_STRATEGY_PARAMETER 59=UPDATE_MARKET_MAKING_STATUS 60=UPDATE_OPTION_PARAMETER 61=UPDATE_VOL_CURVE 62=EXECUTE_OPTION 63=TRADE_CALENDAR 64=TRADE_DATE_SWITCH 80=QUERY_REF_DATA 81=QUERY_ORDER 82=QUERY_TRADE 83=QUERY_POSITION 84=QUERY_OPTION_UNDERLYINGS 85=QUERY_OPTIONS_BY_UNDERLYINGS 100=LOGON_MANAGEMENT 111=NOTIFICATION
        /// </summary>
        public enum MessageTypeEnum
        {
            /// <summary>
            /// These numbers are the header's type byte. Builders compare MessageType with these
            /// members, but the parser's switch uses bare numbers, so a value changed here must
            /// also be changed there. Apart from 100 and 111, members from 50 upward have no body
            /// class in this file and parse with a null body; so does 0.
            /// </summary>
            HeartBeat = 0,
            Logon = 1,
            LogonResponse = 2,
            Logout = 3,
            ResendRequest = 4,
            SequenceReset = 5,
            AddOrder = 6,
            CancelOrder = 7,
            ExecutionReport = 8,
            MassCancel = 9,
            MassCancelReport = 10,
            AddQuote = 11,
            CancelQuote = 12,
            QuoteStatusReport = 13,
            PositionPublish = 14,
            PortfolioPublish = 15,
            MdSubscription = 16,
            TradingAccountLogon = 17,
            TradingAccountLogonResponse = 18,
            MdsMsgTypeTopOfBook = 19,
            MdsMsgTypeMarketTrade = 20,
            MdsMsgTypeMarketQuote = 21,
            MdsMsgTypeRfq = 22,
            MsgOrderInfo = 23,
            StrategyStatusPublish = 25,
            AddUserGroup = 50,
            AddUser = 51,
            AddAccount = 52,
            AddFundProduct = 53,
            AddPortfolio = 54,
            AddStrategy = 55,
            StrategyStart = 56,
            StrategyStop = 57,
            UpdateStrategyParameter = 58,
            UpdateMarketMakingStatus = 59,
            UpdateOptionParameter = 60,
            UpdateVolCurve = 61,
            ExecuteOption = 62,
            MaintainTradeCalendar = 63,
            TradeDateSwitch = 64,
            QueryRefData = 80,
            QueryOrder = 81,
            QueryTrade = 82,
            QueryPosition = 83,
            QueryOptionUnderlyings = 84,
            QueryOptionsByUnderlyings = 85,
            LogonManagement = 100,
            Notification = 111,
        }

        /// <summary>
        ///  0=OPTION_PARAMETER_CHANGE 1=VOLATILITY_CHANGE 2=THEORETICAL_PRICE_ADJUST_PARAMETER_CHANGE 3=MARKET_MAKING_STATUS_CHANGE 4=STRATEGY_STATUS_CHANGE
        /// </summary>
        public enum NotifyTypeEnum
        {
            /// <summary>
            /// Matches the first byte a Notification reads. Notification's switch uses the same
            /// numbers 0 to 4 to pick its content class; for example 3 reads a
            /// MarketMakingStatusChangeNotify.
            /// </summary>
            OptionParam = 0,
            Volatility = 1,
            TheoPxAdjust = 2,
            MarketMakingStatus = 3,
            StrategyStatus = 4,
        }

        public enum OrdStatusEnum
        {
            /// <summary>
            /// ExecutionReport reads its status byte as this enum, while MsgOrderInfo keeps the
            /// same-named field as a raw byte.
            /// </summary>
            New = 0,
            PartiallyFilled = 1,
            Filled = 2,
            DoneForDay = 3,
            Canceled = 4,
            Replaced = 5,
            PendingCancel = 6,
            Stopped = 7,
            Rejected = 8,
            Suspended = 9,
            PendingNew = 10,
            Calculated = 11,
            Expired = 12,
            AcceptedForBidding = 13,
            PendingReplace = 14,
        }

        /// <summary>
        ///  1=Market 2=Limit 3=Stop/Stop Loss (Only for binance type=3 MARKET) 4=Stop Limit
        /// </summary>
        public enum OrdType
        {
            /// <summary>
            /// No field in this file uses this enum: the order-type fields on AddOrder,
            /// ExecutionReport and MsgOrderInfo are plain bytes. The values run 1 to 24, then jump
            /// to 75 and 85.
            /// </summary>
            Market = 1,
            Limit = 2,
            StopStopLoss = 3,
            StopLimit = 4,
            MarketOnClose = 5,
            WithOrWithout = 6,
            LimitOrBetter = 7,
            LimitWithOrWithout = 8,
            OnBasis = 9,
            OnClose = 10,
            LimitOnClose = 11,
            ForexMarket = 12,
            PreviouslyQuoted = 13,
            PreviouslyIndicated = 14,
            ForexLimit = 15,
            ForexSwap = 16,
            ForexPreviouslyQuoted = 17,
            Funari = 18,
            MarketIfTouched = 19,
            MarketWithLeftOverAsLimit = 20,
            PreviousFundValuationPoint = 21,
            NextFundValuationPoint = 22,
            Pegged = 23,
            CounterOrderSelection = 24,
            MarketToLimit = 75,
            SameSideBestPrice = 85,
        }

        /// <summary>
        ///  0=ORDER 1=Quote
        /// </summary>
        public enum OrderOrQuoteEnum
        {
            /// <summary>
            /// Read as the final byte of an ExecutionReport.
            /// </summary>
            Order = 0,
            Quote = 1,
        }

        /// <summary>
        ///  0=Open 1=Close 2=Rolled 3=FIFO
        /// </summary>
        public enum PositionEffectEnum
        {
            /// <summary>
            /// One byte on the wire. AddOrder and ExecutionReport carry one, and AddQuote carries
            /// two, one for each side.
            /// </summary>
            Open = 0,
            Close = 1,
            Rolled = 2,
            Fifo = 3,
        }

        /// <summary>
        ///  0=Accepted 5=Rejected 16=Active 17=Canceled
        /// </summary>
        public enum QuoteStatusEnum
        {
            /// <summary>
            /// Read as one byte by QuoteStatusReport. The values are sparse, so a byte such as 1
            /// casts to an unnamed value.
            /// </summary>
            Accepted = 0,
            Rejected = 5,
            Active = 16,
            Canceled = 17,
        }

        /// <summary>
        ///  0=SES_ACTIVE 1=SES_PASSWORD_CHANGE 2=SES_PASSWORD_DUE_TO_EXPIRE 3=NEW_SES_PASSWORD_DOES_NOT_COMPLY_WITH_THE_POLICY 4=SES_LOGOUT_COMPLETE 5=INVALID_USERNAME_OR_PASSWORD 6=SES_ACCOUNT_LOCKED 7=SES_LOGONS_ARE_NOT_ALLOWED_AT_THIS_TIME 8=SES_PASSWORD_EXPIRED 100=PASSWORD_CHANGE_IS_REQUIRED
        /// </summary>
        public enum SessionStatusEnum
        {
            /// <summary>
            /// Read as one byte in Logout, LogonResponse and TradingAccountLogonResponse. The
            /// largest value, 100, still fits in that byte.
            /// </summary>
            SessionActive = 0,
            SessionPasswordChange = 1,
            SessionPasswordDueToExpire = 2,
            NewSessionPasswordDoesNotComplyWithThePolicy = 3,
            SessionLogoutComplete = 4,
            InvalidUsernameOrPassword = 5,
            AccountLocked = 6,
            LogonsAreNotAllowedAtThisTime = 7,
            PasswordExpired = 8,
            PasswordChangeIsRequired = 100,
        }

        /// <summary>
        ///  1=Buy 2=Sell 3=Buy minus 4=Sell plus 5=Sell short 6=Sell short exempt 7=Undisclosed 8=Cross 9=Cross short 10=Cross short exempt 11=As defined 12=Opposite 13=Subscribe 14=Redeem 15=Lend 16=Borrow
        /// </summary>
        public enum SideEnum
        {
            /// <summary>
            /// One byte on the wire for AddOrder, CancelOrder and ExecutionReport; MsgOrderInfo
            /// keeps side as a raw byte instead.
            /// </summary>
            Buy = 1,
            Sell = 2,
            BuyMinus = 3,
            SellPlus = 4,
            SellShort = 5,
            SellShortExempt = 6,
            Undisclosed = 7,
            Cross = 8,
            CrossShort = 9,
            CrossShortExempt = 10,
            AsDefined = 11,
            Opposite = 12,
            Subscribe = 13,
            Redeem = 14,
            Lend = 15,
            Borrow = 16,
        }

        public enum SubscribeType
        {
            /// <summary>
            /// Used only by MdSubscription as its one-byte subscribe flag; a byte of 0 has no name
            /// here.
            /// </summary>
            Subscribe = 1,
            Unsubscribe = 2,
        }

        /// <summary>
        ///  0=Day 1=Good Till Cancel (GTC) 2=At The Opening (OPG) 3=Immediate Or Cancel (IOC) 4=Fill Or Kill (FOK) 5=Good Till Crossing (GTX) 6=Good Till Date (GTD) 7=At The Close (ATC) 8=Good Through Crossing (GTBX) 9=At Crossing (CX)
        /// </summary>
        public enum TimeInForceEnum
        {
            /// <summary>
            /// One byte in AddOrder and ExecutionReport; MsgOrderInfo keeps time in force as a raw
            /// byte.
            /// </summary>
            Day = 0,
            GoodTillCancel = 1,
            AtTheOpening = 2,
            ImmediateOrCancel = 3,
            FillOrKill = 4,
            GoodTillCrossing = 5,
            GoodTillDate = 6,
            AtTheClose = 7,
            GoodThroughCrossing = 8,
            AtCrossing = 9,
        }

        /// <summary>
        ///  0=NULL VALUE A=After Close B=Break C=Call Auction E=End M=Circuit Break Temporarily Halt N=Circuit Break O=Opening Auction P=Parking Temporarily Halt S=Start T=Trading=Continuous Auction V=Volatility Breaker
        /// </summary>
        public enum TradingStatusEnum
        {
            /// <summary>
            /// Apart from 0, each value is the ASCII code of the letter in the summary; for example
            /// 65 is 'A' and 84 is 'T'. It is read as the last byte of MdsMsgTypeTopOfBook.
            /// </summary>
            NullVal = 0,
            AfterClose = 65,
            Break = 66,
            Cauction = 67,
            End = 69,
            CircuitBreakTemp = 77,
            CircuitBreak = 78,
            Oauction = 79,
            ParkingTemp = 80,
            Start = 83,
            Trading = 84,
            VolatilityBreak = 86,
        }
        /// <summary>
        /// Type-12 body. It reads in the same order BuildCancelQuote writes, so a parsed object can
        /// be rebuilt into an identical body while the header type stays 12.
        /// </summary>
        public class CancelQuote : KaitaiStruct
        {
            public CancelQuote()
            {
            }

            /// <summary>
            /// Parses a body on its own from a file that starts at the body, with no header in
            /// front. Parent and root stay null.
            /// </summary>
            public static CancelQuote FromFile(string fileName)
            {
                return new CancelQuote(new KaitaiStream(fileName));
            }
            /// <summary>
            /// Unlike the outer class, this stores the root exactly as given, with no fallback to
            /// this. An instance made by FromFile therefore has a null parent and root. Reading
            /// starts at the stream's current position.
            /// </summary>
            public CancelQuote(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                // Each string field reads a fixed number of bytes, cuts them at the first zero and
                // decodes the rest as ASCII. The full width is consumed even when the text is
                // shorter, which keeps later fields aligned. 133 bytes are read in all.
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _quoteMsgId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _accountId = m_io.ReadS4le();
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
            }
            private string _securityId;
            private string _micCode;
            private string _quoteMsgId;
            private int _accountId;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }
            public string QuoteMsgId { get => _quoteMsgId; set => _quoteMsgId = value; }
            public int AccountId { get => _accountId; set => _accountId = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }

            /// <summary>
            /// Excluded from JSON because it points back to the frame that owns this body.
            /// Following it during serialization would loop.
            /// </summary>
            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-8 body that is only ever received. There is no builder for it, and
        /// BuildFullProtocolBytes throws NotSupportedException if it is set as the body.
        /// </summary>
        public class ExecutionReport : KaitaiStruct
        {
            public ExecutionReport()
            {
            }

            public static ExecutionReport FromFile(string fileName)
            {
                return new ExecutionReport(new KaitaiStream(fileName));
            }
            public ExecutionReport(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                // Reads a 465-byte layout, 497 bytes with the header. The ids here are signed
                // 4-byte reads, unlike AddOrder's unsigned ones, so the bytes FF FF FF FF show as
                // -1 rather than 4294967295. Price and LastPx are scaled 8-byte integers.
                _execId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                // The byte is cast straight to the enum, so a character outside the listed set
                // keeps its numeric code instead of failing.
                _execType = (OmmProtocol.ExecTypeEnum)m_io.ReadU1();
                _orderId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _price = m_io.ReadS8le();
                _orderQty = m_io.ReadS4le();
                _clOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _side = (OmmProtocol.SideEnum)m_io.ReadU1();
                // Order type stays a raw byte here, not an enum value.
                _ordType = m_io.ReadU1();
                _accountId = m_io.ReadS4le();
                _fundId = m_io.ReadS4le();
                _portfolioId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _timeInForce = (OmmProtocol.TimeInForceEnum)m_io.ReadU1();
                _positionEffect = (OmmProtocol.PositionEffectEnum)m_io.ReadU1();
                _maxPriceLevels = m_io.ReadU1();
                _ordStatus = (OmmProtocol.OrdStatusEnum)m_io.ReadU1();
                _leavesQty = m_io.ReadS4le();
                _cumQty = m_io.ReadS4le();
                _lastPx = m_io.ReadS8le();
                _lastQty = m_io.ReadS4le();
                _transactTime = m_io.ReadS8le();
                _tradeDate = m_io.ReadS4le();
                _reasonCode = m_io.ReadS4le();
                // The 64-byte reason text follows a 4-byte numeric reason code; both are stored
                // exactly as received.
                _reason = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _submittingBrokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _contraBrokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
                _origClordId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _orderOrQuote = (OmmProtocol.OrderOrQuoteEnum)m_io.ReadU1();
            }
            private string _execId;
            private OmmProtocol.ExecTypeEnum _execType;
            private string _orderId;
            private string _securityId;
            private string _micCode;
            private long _price;
            private int _orderQty;
            private string _clOrdId;
            private OmmProtocol.SideEnum _side;
            private byte _ordType;
            private int _accountId;
            private int _fundId;
            private int _portfolioId;
            private int _strategyId;
            private OmmProtocol.TimeInForceEnum _timeInForce;
            private OmmProtocol.PositionEffectEnum _positionEffect;
            private byte _maxPriceLevels;
            private OmmProtocol.OrdStatusEnum _ordStatus;
            private int _leavesQty;
            private int _cumQty;
            private long _lastPx;
            private int _lastQty;
            private long _transactTime;
            private int _tradeDate;
            private int _reasonCode;
            private string _reason;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _submittingBrokerId;
            private string _contraBrokerId;
            private string _localAccount;
            private string _origClordId;
            private OmmProtocol.OrderOrQuoteEnum _orderOrQuote;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;

            /// <summary>
            /// Execution ID
            /// </summary>
            public string ExecId { get => _execId; set => _execId = value; }

            /// <summary>
            /// Execution Type : NEW = '0', CANCELLED = '4', REJECTED = '8', EXPIRED = 'C', TRADE = 'F', TRADE_CANCEL = 'H', CANCELREJECT = 'X'
            /// </summary>
            public OmmProtocol.ExecTypeEnum ExecType { get => _execType; set => _execType = value; }

            /// <summary>
            /// A unique number the same as Order ID
            /// </summary>
            public string OrderId { get => _orderId; set => _orderId = value; }

            /// <summary>
            /// Binance Only Support ASCII Character
            /// </summary>
            public string SecurityId { get => _securityId; set => _securityId = value; }
            /// <summary>
            /// Four-byte field. A four-letter code fills it completely with no terminating zero,
            /// and the read still stops cleanly because the width is fixed at 4.
            /// </summary>
            public string MicCode { get => _micCode; set => _micCode = value; }

            /// <summary>
            /// The unit-price of this order. The price is divided by 100000000 to get it's real price.
            /// </summary>
            public long Price { get => _price; set => _price = value; }

            /// <summary>
            /// Ordered share of this order.
            /// </summary>
            public int OrderQty { get => _orderQty; set => _orderQty = value; }

            /// <summary>
            /// Client order ID assigned by sender
            /// </summary>
            public string ClOrdId { get => _clOrdId; set => _clOrdId = value; }

            /// <summary>
            /// Sides of this order: Buy or Sell: '1' = BUY, '2' = SELL, related with Openfin SIDE_OPT
            /// </summary>
            public OmmProtocol.SideEnum Side { get => _side; set => _side = value; }

            /// <summary>
            /// Order Type: '1' = MARKET, '2' = LIMIT, '3' = STOP / STOP LOSS, '4' = STOP LIMIT, related with Openfin PRICE_TYPE_OPT, Only for binance type=3 MARKET
            /// </summary>
            public byte OrdType { get => _ordType; set => _ordType = value; }
            /// <summary>
            /// Signed here, whereas AddOrder reads the same id as unsigned.
            /// </summary>
            public int AccountId { get => _accountId; set => _accountId = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }

            /// <summary>
            /// Time In Force for Order:’0’=Day  ‘1’=Good Till Cancel (GTC) ‘2’=At The Opening (OPG) ‘3’=Immediate or Cancel (IOC) ’4’=Fill Or Kill (FOK) ’5’=Good Till Crossing (GTX) ‘6’=Good Till Date(GTD) ‘7’=At The Close (ATC) ‘8’=Good Through Crossing (GTBX) ‘9’=At Crossing (CX)
            /// </summary>
            public OmmProtocol.TimeInForceEnum TimeInForce { get => _timeInForce; set => _timeInForce = value; }
            public OmmProtocol.PositionEffectEnum PositionEffect { get => _positionEffect; set => _positionEffect = value; }
            public byte MaxPriceLevels { get => _maxPriceLevels; set => _maxPriceLevels = value; }
            public OmmProtocol.OrdStatusEnum OrdStatus { get => _ordStatus; set => _ordStatus = value; }
            public int LeavesQty { get => _leavesQty; set => _leavesQty = value; }
            public int CumQty { get => _cumQty; set => _cumQty = value; }

            /// <summary>
            /// Price of this (last) fill
            /// </summary>
            public long LastPx { get => _lastPx; set => _lastPx = value; }

            /// <summary>
            /// Ordered share of this (last) fill
            /// </summary>
            public int LastQty { get => _lastQty; set => _lastQty = value; }

            /// <summary>
            /// Time in the covered venue
            /// </summary>
            public long TransactTime { get => _transactTime; set => _transactTime = value; }
            /// <summary>
            /// A 4-byte integer taken as received; no conversion to a calendar date happens here.
            /// </summary>
            public int TradeDate { get => _tradeDate; set => _tradeDate = value; }
            public int ReasonCode { get => _reasonCode; set => _reasonCode = value; }
            public string Reason { get => _reason; set => _reason = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string SubmittingBrokerId { get => _submittingBrokerId; set => _submittingBrokerId = value; }
            public string ContraBrokerId { get => _contraBrokerId; set => _contraBrokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public string OrigClordId { get => _origClordId; set => _origClordId = value; }
            public OmmProtocol.OrderOrQuoteEnum OrderOrQuote { get => _orderOrQuote; set => _orderOrQuote = value; }

            /// <summary>
            /// Hidden from JSON so that serializing a report does not walk back into the frame that
            /// holds it.
            /// </summary>
            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-3 body of 65 bytes, exactly the layout BuildLogout writes.
        /// </summary>
        public class Logout : KaitaiStruct
        {
            public Logout()
            {
            }

            public static Logout FromFile(string fileName)
            {
                return new Logout(new KaitaiStream(fileName));
            }
            public Logout(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                // The text field is 64 bytes on the wire even when it is empty, so the status byte
                // always sits at offset 64 of the body.
                _logoutText = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _sessionStatus = (OmmProtocol.SessionStatusEnum)m_io.ReadU1();
            }
            private string _logoutText;
            private OmmProtocol.SessionStatusEnum _sessionStatus;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string LogoutText { get => _logoutText; set => _logoutText = value; }
            public OmmProtocol.SessionStatusEnum SessionStatus { get => _sessionStatus; set => _sessionStatus = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-25 body of three 4-byte signed ints, 12 bytes. StrategyStatusChangeNotify has the
        /// same layout but arrives inside a Notification instead.
        /// </summary>
        public class StrategyStatusPublish : KaitaiStruct
        {
            public StrategyStatusPublish()
            {
            }

            public static StrategyStatusPublish FromFile(string fileName)
            {
                return new StrategyStatusPublish(new KaitaiStream(fileName));
            }
            public StrategyStatusPublish(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _containerId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _strategyStatus = m_io.ReadS4le();
            }
            private int _containerId;
            private int _strategyId;
            private int _strategyStatus;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public int ContainerId { get => _containerId; set => _containerId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }
            public int StrategyStatus { get => _strategyStatus; set => _strategyStatus = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-6 body, read back in the order BuildAddOrder writes: 162 bytes.
        /// </summary>
        public class AddOrder : KaitaiStruct
        {
            public AddOrder()
            {
            }

            public static AddOrder FromFile(string fileName)
            {
                return new AddOrder(new KaitaiStream(fileName));
            }
            public AddOrder(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                // Price is the scaled 8-byte value; 150000000 on the wire means 1.5.
                _price = m_io.ReadS8le();
                _orderQty = m_io.ReadS4le();
                _clOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _side = (OmmProtocol.SideEnum)m_io.ReadU1();
                _ordType = m_io.ReadU1();
                // The four ids are read as unsigned 4-byte values, matching the uint properties
                // that BuildAddOrder serializes.
                _accountId = m_io.ReadU4le();
                _fundId = m_io.ReadU4le();
                _portfolioId = m_io.ReadU4le();
                _strategyId = m_io.ReadU4le();
                _timeInForce = (OmmProtocol.TimeInForceEnum)m_io.ReadU1();
                _positionEffect = (OmmProtocol.PositionEffectEnum)m_io.ReadU1();
                _maxPriceLevels = m_io.ReadU1();
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
            }
            private string _securityId;
            private string _micCode;
            private long _price;
            private int _orderQty;
            private string _clOrdId;
            private OmmProtocol.SideEnum _side;
            private byte _ordType;
            private uint _accountId;
            private uint _fundId;
            private uint _portfolioId;
            private uint _strategyId;
            private OmmProtocol.TimeInForceEnum _timeInForce;
            private OmmProtocol.PositionEffectEnum _positionEffect;
            private byte _maxPriceLevels;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }

            /// <summary>
            /// The unit-price of this order. The price is divided by 100000000 to get it's real price.
            /// </summary>
            public long Price { get => _price; set => _price = value; }

            /// <summary>
            /// Ordered share of this order.
            /// </summary>
            public int OrderQty { get => _orderQty; set => _orderQty = value; }

            /// <summary>
            /// Client order ID assigned by sender
            /// </summary>
            public string ClOrdId { get => _clOrdId; set => _clOrdId = value; }

            /// <summary>
            /// Sides of this order: Buy or Sell: '1' = BUY, '2' = SELL, related with Openfin SIDE_OPT
            /// </summary>
            public OmmProtocol.SideEnum Side { get => _side; set => _side = value; }

            /// <summary>
            /// Order Type: '1' = MARKET, '2' = LIMIT, '3' = STOP / STOP LOSS, '4' = STOP LIMIT, related with Openfin PRICE_TYPE_OPT, Only for binance type=3 MARKET
            /// </summary>
            public byte OrdType { get => _ordType; set => _ordType = value; }
            public uint AccountId { get => _accountId; set => _accountId = value; }
            public uint FundId { get => _fundId; set => _fundId = value; }
            public uint PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public uint StrategyId { get => _strategyId; set => _strategyId = value; }

            /// <summary>
            /// Time In Force for Order:’0’=Day  ‘1’=Good Till Cancel (GTC) ‘2’=At The Opening (OPG) ‘3’=Immediate or Cancel (IOC) ’4’=Fill Or Kill (FOK) ’5’=Good Till Crossing (GTX) ‘6’=Good Till Date(GTD) ‘7’=At The Close (ATC) ‘8’=Good Through Crossing (GTBX) ‘9’=At Crossing (CX)
            /// </summary>
            public OmmProtocol.TimeInForceEnum TimeInForce { get => _timeInForce; set => _timeInForce = value; }
            public OmmProtocol.PositionEffectEnum PositionEffect { get => _positionEffect; set => _positionEffect = value; }
            public byte MaxPriceLevels { get => _maxPriceLevels; set => _maxPriceLevels = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-111 body: one type byte followed by a content record whose class that byte selects.
        /// Its size is 1 plus the content size; for example type 4 gives 1 + 12 = 13 bytes.
        /// </summary>
        public class Notification : KaitaiStruct
        {
            public Notification()
            {
            }

            public static Notification FromFile(string fileName)
            {
                return new Notification(new KaitaiStream(fileName));
            }
            public Notification(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                // NotifyType is read first because the switch below depends on it.
                _notifyType = m_io.ReadU1();
                // A type byte outside 0 to 4 leaves NotifyContent null and reads nothing more, so
                // the frame ends one byte after the header. Each content class receives this
                // Notification as parent and the frame's root.
                switch (NotifyType)
                {
                    case 0:
                        {
                            _notifyContent = new OptionParameterChangeNotify(m_io, this, m_root);
                            break;
                        }
                    case 4:
                        {
                            _notifyContent = new StrategyStatusChangeNotify(m_io, this, m_root);
                            break;
                        }
                    case 1:
                        {
                            _notifyContent = new VolCurveChangeNotify(m_io, this, m_root);
                            break;
                        }
                    case 3:
                        {
                            _notifyContent = new MarketMakingStatusChangeNotify(m_io, this, m_root);
                            break;
                        }
                    case 2:
                        {
                            _notifyContent = new TheoPriceAdjustChangeNotify(m_io, this, m_root);
                            break;
                        }
                }
            }
            private byte _notifyType;
            private KaitaiStruct _notifyContent;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public byte NotifyType { get => _notifyType; set => _notifyType = value; }
            /// <summary>
            /// Typed as the common base. Callers test for the concrete class; for example, it is a
            /// StrategyStatusChangeNotify when NotifyType is 4.
            /// </summary>
            public KaitaiStruct NotifyContent { get => _notifyContent; set => _notifyContent = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-4 body of two 4-byte sequence numbers, 8 bytes, sharing its layout with
        /// BuildResendRequest.
        /// </summary>
        public class ResendRequest : KaitaiStruct
        {
            public ResendRequest()
            {
            }

            public static ResendRequest FromFile(string fileName)
            {
                return new ResendRequest(new KaitaiStream(fileName));
            }
            public ResendRequest(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _beginSeqNo = m_io.ReadS4le();
                _endSeqNo = m_io.ReadS4le();
            }
            private int _beginSeqNo;
            private int _endSeqNo;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;

            /// <summary>
            /// The start Sequence that you want to resend
            /// </summary>
            public int BeginSeqNo { get => _beginSeqNo; set => _beginSeqNo = value; }

            /// <summary>
            /// The end Sequence that you want to resend
            /// </summary>
            public int EndSeqNo { get => _endSeqNo; set => _endSeqNo = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-1 body, also used for type 100; the layout is 260 bytes.
        /// </summary>
        public class Logon : KaitaiStruct
        {
            public Logon()
            {
            }

            public static Logon FromFile(string fileName)
            {
                return new Logon(new KaitaiStream(fileName));
            }
            public Logon(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                // The expected sequence number is read before the four 64-byte strings, the same
                // order BuildLogon writes.
                _expectNextSeqNo = m_io.ReadS4le();
                _groupName = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _userName = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _password = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _newPassword = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
            }
            private int _expectNextSeqNo;
            private string _groupName;
            private string _userName;
            private string _password;
            private string _newPassword;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;

            /// <summary>
            /// The desired seq# of next message you want to receive
            /// </summary>
            public int ExpectNextSeqNo { get => _expectNextSeqNo; set => _expectNextSeqNo = value; }

            /// <summary>
            /// User group name fill into first bytes, and rest fill with zero(must fill)
            /// </summary>
            public string GroupName { get => _groupName; set => _groupName = value; }

            /// <summary>
            /// User name fill into first bytes, and rest fill with zero(must fill)
            /// </summary>
            public string UserName { get => _userName; set => _userName = value; }

            /// <summary>
            /// User Password fill into first bytes, and rest fill with zero(must fill)
            /// </summary>
            public string Password { get => _password; set => _password = value; }

            /// <summary>
            /// Trader New Password Optional
            /// </summary>
            public string NewPassword { get => _newPassword; set => _newPassword = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-21 body of 244 bytes. It holds five bid levels, then five ask levels, each a 4-byte
        /// size followed by an 8-byte price, then daily prices, counters and a status text.
        /// </summary>
        public class MdsMsgTypeMarketQuote : KaitaiStruct
        {
            public MdsMsgTypeMarketQuote()
            {
            }

            public static MdsMsgTypeMarketQuote FromFile(string fileName)
            {
                return new MdsMsgTypeMarketQuote(new KaitaiStream(fileName));
            }
            public MdsMsgTypeMarketQuote(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _date = m_io.ReadS4le();
                _time = m_io.ReadS4le();
                // Size comes before price at every level. This is the reverse of the
                // price-then-size order used in AddQuote and QuoteStatusReport.
                _bidSize1 = m_io.ReadS4le();
                _bid1 = m_io.ReadS8le();
                _bidSize2 = m_io.ReadS4le();
                _bid2 = m_io.ReadS8le();
                _bidSize3 = m_io.ReadS4le();
                _bid3 = m_io.ReadS8le();
                _bidSize4 = m_io.ReadS4le();
                _bid4 = m_io.ReadS8le();
                _bidSize5 = m_io.ReadS4le();
                _bid5 = m_io.ReadS8le();
                _askSize1 = m_io.ReadS4le();
                _ask1 = m_io.ReadS8le();
                _askSize2 = m_io.ReadS4le();
                _ask2 = m_io.ReadS8le();
                _askSize3 = m_io.ReadS4le();
                _ask3 = m_io.ReadS8le();
                _askSize4 = m_io.ReadS4le();
                _ask4 = m_io.ReadS8le();
                _askSize5 = m_io.ReadS4le();
                _ask5 = m_io.ReadS8le();
                _open = m_io.ReadS8le();
                _high = m_io.ReadS8le();
                _low = m_io.ReadS8le();
                _last = m_io.ReadS8le();
                _prevClose = m_io.ReadS8le();
                _timestamp = m_io.ReadS8le();
                _volume = m_io.ReadS8le();
                // Open interest is 4 bytes while the neighbouring volume and amount are 8. These
                // widths must stay exactly as read, or the trailing status text shifts.
                _openInterest = m_io.ReadS4le();
                _amount = m_io.ReadS8le();
                // A 16-byte status text ends the record.
                _statusDesc = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(16), 0, false));
            }
            private string _productId;
            private int _date;
            private int _time;
            private int _bidSize1;
            private long _bid1;
            private int _bidSize2;
            private long _bid2;
            private int _bidSize3;
            private long _bid3;
            private int _bidSize4;
            private long _bid4;
            private int _bidSize5;
            private long _bid5;
            private int _askSize1;
            private long _ask1;
            private int _askSize2;
            private long _ask2;
            private int _askSize3;
            private long _ask3;
            private int _askSize4;
            private long _ask4;
            private int _askSize5;
            private long _ask5;
            private long _open;
            private long _high;
            private long _low;
            private long _last;
            private long _prevClose;
            private long _timestamp;
            private long _volume;
            private int _openInterest;
            private long _amount;
            private string _statusDesc;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string ProductId { get => _productId; set => _productId = value; }
            public int Date { get => _date; set => _date = value; }
            public int Time { get => _time; set => _time = value; }
            public int BidSize1 { get => _bidSize1; set => _bidSize1 = value; }
            public long Bid1 { get => _bid1; set => _bid1 = value; }
            public int BidSize2 { get => _bidSize2; set => _bidSize2 = value; }
            public long Bid2 { get => _bid2; set => _bid2 = value; }
            public int BidSize3 { get => _bidSize3; set => _bidSize3 = value; }
            public long Bid3 { get => _bid3; set => _bid3 = value; }
            public int BidSize4 { get => _bidSize4; set => _bidSize4 = value; }
            public long Bid4 { get => _bid4; set => _bid4 = value; }
            public int BidSize5 { get => _bidSize5; set => _bidSize5 = value; }
            public long Bid5 { get => _bid5; set => _bid5 = value; }
            public int AskSize1 { get => _askSize1; set => _askSize1 = value; }
            public long Ask1 { get => _ask1; set => _ask1 = value; }
            public int AskSize2 { get => _askSize2; set => _askSize2 = value; }
            public long Ask2 { get => _ask2; set => _ask2 = value; }
            public int AskSize3 { get => _askSize3; set => _askSize3 = value; }
            public long Ask3 { get => _ask3; set => _ask3 = value; }
            public int AskSize4 { get => _askSize4; set => _askSize4 = value; }
            public long Ask4 { get => _ask4; set => _ask4 = value; }
            public int AskSize5 { get => _askSize5; set => _askSize5 = value; }
            public long Ask5 { get => _ask5; set => _ask5 = value; }
            public long Open { get => _open; set => _open = value; }
            public long High { get => _high; set => _high = value; }
            public long Low { get => _low; set => _low = value; }
            public long Last { get => _last; set => _last = value; }
            public long PrevClose { get => _prevClose; set => _prevClose = value; }
            public long Timestamp { get => _timestamp; set => _timestamp = value; }
            public long Volume { get => _volume; set => _volume = value; }
            public int OpenInterest { get => _openInterest; set => _openInterest = value; }
            public long Amount { get => _amount; set => _amount = value; }
            public string StatusDesc { get => _statusDesc; set => _statusDesc = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-5 body of 5 bytes: the new sequence number and one flag byte, in the order
        /// BuildSequenceReset writes.
        /// </summary>
        public class SequenceReset : KaitaiStruct
        {
            public SequenceReset()
            {
            }

            public static SequenceReset FromFile(string fileName)
            {
                return new SequenceReset(new KaitaiStream(fileName));
            }
            public SequenceReset(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _newSeqNo = m_io.ReadS4le();
                // The flag is kept as a raw byte, so any value from 0 to 255 is stored as is.
                _gapFillFlag = m_io.ReadU1();
            }
            private int _newSeqNo;
            private byte _gapFillFlag;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public int NewSeqNo { get => _newSeqNo; set => _newSeqNo = value; }
            public byte GapFillFlag { get => _gapFillFlag; set => _gapFillFlag = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-7 body, 258 bytes, read in BuildCancelOrder's order.
        /// </summary>
        public class CancelOrder : KaitaiStruct
        {
            public CancelOrder()
            {
            }

            public static CancelOrder FromFile(string fileName)
            {
                return new CancelOrder(new KaitaiStream(fileName));
            }
            public CancelOrder(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _orderId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                // Both the client order id and the original client order id are 64 bytes wide.
                _clordId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _origClordId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _side = (OmmProtocol.SideEnum)m_io.ReadU1();
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
            }
            private string _orderId;
            private string _micCode;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _securityId;
            private string _clordId;
            private string _origClordId;
            private OmmProtocol.SideEnum _side;
            private string _localAccount;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string OrderId { get => _orderId; set => _orderId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string ClordId { get => _clordId; set => _clordId = value; }
            public string OrigClordId { get => _origClordId; set => _origClordId = value; }
            public OmmProtocol.SideEnum Side { get => _side; set => _side = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Outgoing type-16 body of 34 bytes. The header parser creates no instance for type 16, so
        /// this class is reached only through FromFile or by a caller setting it as MessageBody.
        /// Its parent is typed as the general base rather than OmmProtocol.
        /// </summary>
        public class MdSubscription : KaitaiStruct
        {
            public MdSubscription()
            {
            }

            public static MdSubscription FromFile(string fileName)
            {
                return new MdSubscription(new KaitaiStream(fileName));
            }
            public MdSubscription(KaitaiStream p__io, KaitaiStruct p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _subscribeType = (OmmProtocol.SubscribeType)m_io.ReadU1();
                // The second byte is read as a MessageTypeEnum, so 19 reads as
                // MdsMsgTypeTopOfBook. BuildMdSubscription writes it back as the same byte.
                _mdType = (OmmProtocol.MessageTypeEnum)m_io.ReadU1();
            }
            private string _productId;
            private OmmProtocol.SubscribeType _subscribeType;
            private OmmProtocol.MessageTypeEnum _mdType;
            private OmmProtocol m_root;
            private KaitaiStruct m_parent;
            public string ProductId { get => _productId; set => _productId = value; }
            public OmmProtocol.SubscribeType SubscribeType { get => _subscribeType; set => _subscribeType = value; }
            public OmmProtocol.MessageTypeEnum MdType { get => _mdType; set => _mdType = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public KaitaiStruct M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Content for notify type 0: a single 32-byte underlying string. Its parent is the
        /// Notification that read it.
        /// </summary>
        public class OptionParameterChangeNotify : KaitaiStruct
        {
            public OptionParameterChangeNotify()
            {
            }

            public static OptionParameterChangeNotify FromFile(string fileName)
            {
                return new OptionParameterChangeNotify(new KaitaiStream(fileName));
            }
            public OptionParameterChangeNotify(KaitaiStream p__io, OmmProtocol.Notification p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _underlying = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
            }
            private string _underlying;
            private OmmProtocol m_root;
            private OmmProtocol.Notification m_parent;
            public string Underlying { get => _underlying; set => _underlying = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol.Notification M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-22 body of 80 bytes: two 32-byte strings, then two 8-byte times.
        /// MdsMsgTypeMarketTrade reads the same layout for type 20.
        /// </summary>
        public class MdsMsgTypeRfq : KaitaiStruct
        {
            public MdsMsgTypeRfq()
            {
            }

            public static MdsMsgTypeRfq FromFile(string fileName)
            {
                return new MdsMsgTypeRfq(new KaitaiStream(fileName));
            }
            public MdsMsgTypeRfq(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _requestId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _eventTime = m_io.ReadS8le();
                _transactTime = m_io.ReadS8le();
            }
            private string _productId;
            private string _requestId;
            private long _eventTime;
            private long _transactTime;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string ProductId { get => _productId; set => _productId = value; }
            public string RequestId { get => _requestId; set => _requestId = value; }
            public long EventTime { get => _eventTime; set => _eventTime = value; }
            public long TransactTime { get => _transactTime; set => _transactTime = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-15 body of 176 bytes: portfolio id, 64-byte name, fund id, 32-byte hedge contract,
        /// then nine 8-byte signed values from contract multiplier through rho.
        /// </summary>
        public class PortfolioPublish : KaitaiStruct
        {
            public PortfolioPublish()
            {
            }

            public static PortfolioPublish FromFile(string fileName)
            {
                return new PortfolioPublish(new KaitaiStream(fileName));
            }
            public PortfolioPublish(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _portfolioId = m_io.ReadS4le();
                _portfolioName = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _fundId = m_io.ReadS4le();
                _hedgeContract = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _contractMultiplier = m_io.ReadS8le();
                _realizedPnl = m_io.ReadS8le();
                _unrealizedPnl = m_io.ReadS8le();
                _unrealizedPnlMtt = m_io.ReadS8le();
                // The sensitivities are 8-byte integers here, while PositionPublish reads theta
                // and rho as 4-byte ones.
                _delta = m_io.ReadS8le();
                _gamma = m_io.ReadS8le();
                _vega = m_io.ReadS8le();
                _theta = m_io.ReadS8le();
                _rho = m_io.ReadS8le();
            }
            private int _portfolioId;
            private string _portfolioName;
            private int _fundId;
            private string _hedgeContract;
            private long _contractMultiplier;
            private long _realizedPnl;
            private long _unrealizedPnl;
            private long _unrealizedPnlMtt;
            private long _delta;
            private long _gamma;
            private long _vega;
            private long _theta;
            private long _rho;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public string PortfolioName { get => _portfolioName; set => _portfolioName = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public string HedgeContract { get => _hedgeContract; set => _hedgeContract = value; }
            public long ContractMultiplier { get => _contractMultiplier; set => _contractMultiplier = value; }
            public long RealizedPnl { get => _realizedPnl; set => _realizedPnl = value; }
            public long UnrealizedPnl { get => _unrealizedPnl; set => _unrealizedPnl = value; }
            public long UnrealizedPnlMtt { get => _unrealizedPnlMtt; set => _unrealizedPnlMtt = value; }
            public long Delta { get => _delta; set => _delta = value; }
            public long Gamma { get => _gamma; set => _gamma = value; }
            public long Vega { get => _vega; set => _vega = value; }
            public long Theta { get => _theta; set => _theta = value; }
            public long Rho { get => _rho; set => _rho = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-2 body of 199 bytes, sent in reply to a Logon.
        /// </summary>
        public class LogonResponse : KaitaiStruct
        {
            public LogonResponse()
            {
            }

            public static LogonResponse FromFile(string fileName)
            {
                return new LogonResponse(new KaitaiStream(fileName));
            }
            public LogonResponse(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _groupName = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _userName = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _sessionStatus = (OmmProtocol.SessionStatusEnum)m_io.ReadU1();
                // GroupId and UserId use the same widths as the header fields of the same names, 2
                // and 4 bytes, so they can be copied into a later header without conversion.
                _groupId = m_io.ReadS2le();
                _userId = m_io.ReadS4le();
                // The 64-byte login token is the last field.
                _loginToken = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
            }
            private string _groupName;
            private string _userName;
            private OmmProtocol.SessionStatusEnum _sessionStatus;
            private short _groupId;
            private int _userId;
            private string _loginToken;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string GroupName { get => _groupName; set => _groupName = value; }
            public string UserName { get => _userName; set => _userName = value; }
            public OmmProtocol.SessionStatusEnum SessionStatus { get => _sessionStatus; set => _sessionStatus = value; }
            public short GroupId { get => _groupId; set => _groupId = value; }
            public int UserId { get => _userId; set => _userId = value; }
            public string LoginToken { get => _loginToken; set => _loginToken = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Content for notify type 3, 65 bytes: underlying and product id, 32 bytes each, followed
        /// by one raw status byte.
        /// </summary>
        public class MarketMakingStatusChangeNotify : KaitaiStruct
        {
            public MarketMakingStatusChangeNotify()
            {
            }

            public static MarketMakingStatusChangeNotify FromFile(string fileName)
            {
                return new MarketMakingStatusChangeNotify(new KaitaiStream(fileName));
            }
            public MarketMakingStatusChangeNotify(KaitaiStream p__io, OmmProtocol.Notification p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _underlying = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _status = m_io.ReadU1();
            }
            private string _underlying;
            private string _productId;
            private byte _status;
            private OmmProtocol m_root;
            private OmmProtocol.Notification m_parent;
            public string Underlying { get => _underlying; set => _underlying = value; }
            public string ProductId { get => _productId; set => _productId = value; }
            public byte Status { get => _status; set => _status = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol.Notification M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-19 body of 157 bytes. It has a single bid and ask level, each size then price,
        /// followed by session prices, counters, a 16-byte status text and a trading-status byte.
        /// </summary>
        public class MdsMsgTypeTopOfBook : KaitaiStruct
        {
            public MdsMsgTypeTopOfBook()
            {
            }

            public static MdsMsgTypeTopOfBook FromFile(string fileName)
            {
                return new MdsMsgTypeTopOfBook(new KaitaiStream(fileName));
            }
            public MdsMsgTypeTopOfBook(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _date = m_io.ReadS4le();
                _time = m_io.ReadS4le();
                _bidSize = m_io.ReadS4le();
                _bidPx = m_io.ReadS8le();
                _askSize = m_io.ReadS4le();
                _askPx = m_io.ReadS8le();
                _open = m_io.ReadS8le();
                _high = m_io.ReadS8le();
                _low = m_io.ReadS8le();
                _last = m_io.ReadS8le();
                _prevClose = m_io.ReadS8le();
                _settlePx = m_io.ReadS8le();
                _timestamp = m_io.ReadS8le();
                _openInterest = m_io.ReadS4le();
                _totalVolumeTraded = m_io.ReadS8le();
                _totalValueTraded = m_io.ReadS8le();
                _statusDesc = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(16), 0, false));
                // The last byte is cast to TradingStatusEnum, whose values are letter codes; 0
                // reads as NullVal.
                _tradingStatus = (OmmProtocol.TradingStatusEnum)m_io.ReadU1();
            }
            private string _productId;
            private int _date;
            private int _time;
            private int _bidSize;
            private long _bidPx;
            private int _askSize;
            private long _askPx;
            private long _open;
            private long _high;
            private long _low;
            private long _last;
            private long _prevClose;
            private long _settlePx;
            private long _timestamp;
            private int _openInterest;
            private long _totalVolumeTraded;
            private long _totalValueTraded;
            private string _statusDesc;
            private OmmProtocol.TradingStatusEnum _tradingStatus;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string ProductId { get => _productId; set => _productId = value; }
            public int Date { get => _date; set => _date = value; }
            public int Time { get => _time; set => _time = value; }
            public int BidSize { get => _bidSize; set => _bidSize = value; }
            public long BidPx { get => _bidPx; set => _bidPx = value; }
            public int AskSize { get => _askSize; set => _askSize = value; }
            public long AskPx { get => _askPx; set => _askPx = value; }
            public long Open { get => _open; set => _open = value; }
            public long High { get => _high; set => _high = value; }
            public long Low { get => _low; set => _low = value; }
            public long Last { get => _last; set => _last = value; }
            public long PrevClose { get => _prevClose; set => _prevClose = value; }
            public long SettlePx { get => _settlePx; set => _settlePx = value; }
            public long Timestamp { get => _timestamp; set => _timestamp = value; }
            public int OpenInterest { get => _openInterest; set => _openInterest = value; }
            public long TotalVolumeTraded { get => _totalVolumeTraded; set => _totalVolumeTraded = value; }
            public long TotalValueTraded { get => _totalValueTraded; set => _totalValueTraded = value; }
            public string StatusDesc { get => _statusDesc; set => _statusDesc = value; }
            public OmmProtocol.TradingStatusEnum TradingStatus { get => _tradingStatus; set => _tradingStatus = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-9 body, 98 bytes, read in the order BuildMassCancel writes.
        /// </summary>
        public class MassCancel : KaitaiStruct
        {
            public MassCancel()
            {
            }

            public static MassCancel FromFile(string fileName)
            {
                return new MassCancel(new KaitaiStream(fileName));
            }
            public MassCancel(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _massCancelRequestType = (OmmProtocol.MassCancelRequestTypeEnum)m_io.ReadU1();
                _cancelUniqueId = m_io.ReadS4le();
                _clOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
            }
            private OmmProtocol.MassCancelRequestTypeEnum _massCancelRequestType;
            private int _cancelUniqueId;
            private string _clOrdId;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public OmmProtocol.MassCancelRequestTypeEnum MassCancelRequestType { get => _massCancelRequestType; set => _massCancelRequestType = value; }
            public int CancelUniqueId { get => _cancelUniqueId; set => _cancelUniqueId = value; }
            public string ClOrdId { get => _clOrdId; set => _clOrdId = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-13 body, 426 bytes. It follows the AddQuote field order up to the strategy id. In
        /// place of the two position-effect bytes it has a quote status byte and a 64-byte reject
        /// text, then the same account source, broker id, local account and quote request id.
        /// </summary>
        public class QuoteStatusReport : KaitaiStruct
        {
            public QuoteStatusReport()
            {
            }

            public static QuoteStatusReport FromFile(string fileName)
            {
                return new QuoteStatusReport(new KaitaiStream(fileName));
            }
            public QuoteStatusReport(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _quoteMsgId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _bidId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _bidPx = m_io.ReadS8le();
                _bidSize = m_io.ReadS4le();
                _offerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _offerPx = m_io.ReadS8le();
                _offerSize = m_io.ReadS4le();
                _accountId = m_io.ReadS4le();
                _fundId = m_io.ReadS4le();
                _portfolioId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _quoteStatus = (OmmProtocol.QuoteStatusEnum)m_io.ReadU1();
                _rejectText = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
                _quoteReqId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
            }
            private string _securityId;
            private string _micCode;
            private string _quoteMsgId;
            private string _bidId;
            private long _bidPx;
            private int _bidSize;
            private string _offerId;
            private long _offerPx;
            private int _offerSize;
            private int _accountId;
            private int _fundId;
            private int _portfolioId;
            private int _strategyId;
            private OmmProtocol.QuoteStatusEnum _quoteStatus;
            private string _rejectText;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private string _quoteReqId;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }
            public string QuoteMsgId { get => _quoteMsgId; set => _quoteMsgId = value; }
            public string BidId { get => _bidId; set => _bidId = value; }
            public long BidPx { get => _bidPx; set => _bidPx = value; }
            public int BidSize { get => _bidSize; set => _bidSize = value; }
            public string OfferId { get => _offerId; set => _offerId = value; }
            public long OfferPx { get => _offerPx; set => _offerPx = value; }
            public int OfferSize { get => _offerSize; set => _offerSize = value; }
            public int AccountId { get => _accountId; set => _accountId = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }
            public OmmProtocol.QuoteStatusEnum QuoteStatus { get => _quoteStatus; set => _quoteStatus = value; }
            public string RejectText { get => _rejectText; set => _rejectText = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public string QuoteReqId { get => _quoteReqId; set => _quoteReqId = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-23 body, 381 bytes. Side, time in force, status and account source stay raw bytes
        /// here. The local account is 32 bytes and the quote request id 36, unlike the 20 and 64
        /// used elsewhere.
        /// </summary>
        public class MsgOrderInfo : KaitaiStruct
        {
            public MsgOrderInfo()
            {
            }

            public static MsgOrderInfo FromFile(string fileName)
            {
                return new MsgOrderInfo(new KaitaiStream(fileName));
            }
            public MsgOrderInfo(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _orderId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _clOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _price = m_io.ReadS8le();
                // Average price follows the order price, both as scaled 8-byte integers.
                _avgPx = m_io.ReadS8le();
                _orderQty = m_io.ReadS4le();
                _side = m_io.ReadU1();
                _ordType = m_io.ReadU1();
                _accountId = m_io.ReadS4le();
                _fundId = m_io.ReadS4le();
                _portfolioId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _timeInForce = m_io.ReadU1();
                _positionEffect = m_io.ReadU1();
                _maxPriceLevels = m_io.ReadU1();
                _ordStatus = m_io.ReadU1();
                _leavesQty = m_io.ReadS4le();
                _cumQty = m_io.ReadS4le();
                _sendingTime = m_io.ReadS8le();
                _transactTime = m_io.ReadS8le();
                _acctIdSource = m_io.ReadU1();
                _origClOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                // IsFromQuote is kept as the raw byte read.
                _isFromQuote = m_io.ReadU1();
                _eventId = m_io.ReadS8le();
                _strategyType = m_io.ReadU1();
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _quoteReqId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(36), 0, false));
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
            }
            private string _orderId;
            private string _clOrdId;
            private string _securityId;
            private string _micCode;
            private long _price;
            private long _avgPx;
            private int _orderQty;
            private byte _side;
            private byte _ordType;
            private int _accountId;
            private int _fundId;
            private int _portfolioId;
            private int _strategyId;
            private byte _timeInForce;
            private byte _positionEffect;
            private byte _maxPriceLevels;
            private byte _ordStatus;
            private int _leavesQty;
            private int _cumQty;
            private long _sendingTime;
            private long _transactTime;
            private byte _acctIdSource;
            private string _origClOrdId;
            private byte _isFromQuote;
            private long _eventId;
            private byte _strategyType;
            private string _localAccount;
            private string _quoteReqId;
            private string _brokerId;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string OrderId { get => _orderId; set => _orderId = value; }
            public string ClOrdId { get => _clOrdId; set => _clOrdId = value; }
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }
            public long Price { get => _price; set => _price = value; }
            public long AvgPx { get => _avgPx; set => _avgPx = value; }
            public int OrderQty { get => _orderQty; set => _orderQty = value; }
            public byte Side { get => _side; set => _side = value; }
            public byte OrdType { get => _ordType; set => _ordType = value; }
            public int AccountId { get => _accountId; set => _accountId = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }
            public byte TimeInForce { get => _timeInForce; set => _timeInForce = value; }
            public byte PositionEffect { get => _positionEffect; set => _positionEffect = value; }
            public byte MaxPriceLevels { get => _maxPriceLevels; set => _maxPriceLevels = value; }
            public byte OrdStatus { get => _ordStatus; set => _ordStatus = value; }
            public int LeavesQty { get => _leavesQty; set => _leavesQty = value; }
            public int CumQty { get => _cumQty; set => _cumQty = value; }
            public long SendingTime { get => _sendingTime; set => _sendingTime = value; }
            public long TransactTime { get => _transactTime; set => _transactTime = value; }
            public byte AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string OrigClOrdId { get => _origClOrdId; set => _origClOrdId = value; }
            public byte IsFromQuote { get => _isFromQuote; set => _isFromQuote = value; }
            public long EventId { get => _eventId; set => _eventId = value; }
            public byte StrategyType { get => _strategyType; set => _strategyType = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public string QuoteReqId { get => _quoteReqId; set => _quoteReqId = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-11 body, 363 bytes, the read counterpart of BuildAddQuote.
        /// </summary>
        public class AddQuote : KaitaiStruct
        {
            public AddQuote()
            {
            }

            public static AddQuote FromFile(string fileName)
            {
                return new AddQuote(new KaitaiStream(fileName));
            }
            public AddQuote(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _micCode = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(4), 0, false));
                _quoteMsgId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _bidId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _bidPx = m_io.ReadS8le();
                _bidSize = m_io.ReadS4le();
                _offerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _offerPx = m_io.ReadS8le();
                _offerSize = m_io.ReadS4le();
                _accountId = m_io.ReadS4le();
                _fundId = m_io.ReadS4le();
                _portfolioId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _bidPositionEffect = (OmmProtocol.PositionEffectEnum)m_io.ReadU1();
                _offerPositionEffect = (OmmProtocol.PositionEffectEnum)m_io.ReadU1();
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
                _quoteReqId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
            }
            private string _securityId;
            private string _micCode;
            private string _quoteMsgId;
            private string _bidId;
            private long _bidPx;
            private int _bidSize;
            private string _offerId;
            private long _offerPx;
            private int _offerSize;
            private int _accountId;
            private int _fundId;
            private int _portfolioId;
            private int _strategyId;
            private OmmProtocol.PositionEffectEnum _bidPositionEffect;
            private OmmProtocol.PositionEffectEnum _offerPositionEffect;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private string _quoteReqId;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public string MicCode { get => _micCode; set => _micCode = value; }
            public string QuoteMsgId { get => _quoteMsgId; set => _quoteMsgId = value; }
            public string BidId { get => _bidId; set => _bidId = value; }
            public long BidPx { get => _bidPx; set => _bidPx = value; }
            public int BidSize { get => _bidSize; set => _bidSize = value; }
            public string OfferId { get => _offerId; set => _offerId = value; }
            public long OfferPx { get => _offerPx; set => _offerPx = value; }
            public int OfferSize { get => _offerSize; set => _offerSize = value; }
            public int AccountId { get => _accountId; set => _accountId = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }
            public OmmProtocol.PositionEffectEnum BidPositionEffect { get => _bidPositionEffect; set => _bidPositionEffect = value; }
            public OmmProtocol.PositionEffectEnum OfferPositionEffect { get => _offerPositionEffect; set => _offerPositionEffect = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public string QuoteReqId { get => _quoteReqId; set => _quoteReqId = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Content for notify type 4: 12 bytes of three signed ints, the same fields as the type-25
        /// StrategyStatusPublish.
        /// </summary>
        public class StrategyStatusChangeNotify : KaitaiStruct
        {
            public StrategyStatusChangeNotify()
            {
            }

            public static StrategyStatusChangeNotify FromFile(string fileName)
            {
                return new StrategyStatusChangeNotify(new KaitaiStream(fileName));
            }
            public StrategyStatusChangeNotify(KaitaiStream p__io, OmmProtocol.Notification p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _containerId = m_io.ReadS4le();
                _strategyId = m_io.ReadS4le();
                _strategyStatus = m_io.ReadS4le();
            }
            private int _containerId;
            private int _strategyId;
            private int _strategyStatus;
            private OmmProtocol m_root;
            private OmmProtocol.Notification m_parent;
            public int ContainerId { get => _containerId; set => _containerId = value; }
            public int StrategyId { get => _strategyId; set => _strategyId = value; }
            public int StrategyStatus { get => _strategyStatus; set => _strategyStatus = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol.Notification M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-10 body of 238 bytes. It has the MassCancel fields plus a 64-byte report id, a
        /// reason code and text, and an 8-byte transact time, with broker id and local account
        /// last.
        /// </summary>
        public class MassCancelReport : KaitaiStruct
        {
            public MassCancelReport()
            {
            }

            public static MassCancelReport FromFile(string fileName)
            {
                return new MassCancelReport(new KaitaiStream(fileName));
            }
            public MassCancelReport(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _massCancelRequestType = (OmmProtocol.MassCancelRequestTypeEnum)m_io.ReadU1();
                _cancelUniqueId = m_io.ReadS4le();
                _clOrdId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _massActionReportId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _reasonCode = m_io.ReadS4le();
                _reason = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(64), 0, false));
                _transactTime = m_io.ReadS8le();
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
            }
            private OmmProtocol.MassCancelRequestTypeEnum _massCancelRequestType;
            private int _cancelUniqueId;
            private string _clOrdId;
            private string _massActionReportId;
            private int _reasonCode;
            private string _reason;
            private long _transactTime;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _localAccount;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public OmmProtocol.MassCancelRequestTypeEnum MassCancelRequestType { get => _massCancelRequestType; set => _massCancelRequestType = value; }
            public int CancelUniqueId { get => _cancelUniqueId; set => _cancelUniqueId = value; }
            public string ClOrdId { get => _clOrdId; set => _clOrdId = value; }
            public string MassActionReportId { get => _massActionReportId; set => _massActionReportId = value; }
            public int ReasonCode { get => _reasonCode; set => _reasonCode = value; }
            public string Reason { get => _reason; set => _reason = value; }
            public long TransactTime { get => _transactTime; set => _transactTime = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-17 body of 285 bytes, with a 256-byte password field read in the order
        /// BuildTradingAccountLogon writes.
        /// </summary>
        public class TradingAccountLogon : KaitaiStruct
        {
            public TradingAccountLogon()
            {
            }

            public static TradingAccountLogon FromFile(string fileName)
            {
                return new TradingAccountLogon(new KaitaiStream(fileName));
            }
            public TradingAccountLogon(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _password = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(256), 0, false));
            }
            private string _localAccount;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private string _password;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public string Password { get => _password; set => _password = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-18 body of 30 bytes: the first three fields of TradingAccountLogon, followed by a
        /// session status byte in place of the password.
        /// </summary>
        public class TradingAccountLogonResponse : KaitaiStruct
        {
            public TradingAccountLogonResponse()
            {
            }

            public static TradingAccountLogonResponse FromFile(string fileName)
            {
                return new TradingAccountLogonResponse(new KaitaiStream(fileName));
            }
            public TradingAccountLogonResponse(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _localAccount = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(20), 0, false));
                _acctIdSource = (OmmProtocol.AcctIdSourceEnum)m_io.ReadU1();
                _brokerId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(8), 0, false));
                _sessionStatus = (OmmProtocol.SessionStatusEnum)m_io.ReadU1();
            }
            private string _localAccount;
            private OmmProtocol.AcctIdSourceEnum _acctIdSource;
            private string _brokerId;
            private OmmProtocol.SessionStatusEnum _sessionStatus;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string LocalAccount { get => _localAccount; set => _localAccount = value; }
            public OmmProtocol.AcctIdSourceEnum AcctIdSource { get => _acctIdSource; set => _acctIdSource = value; }
            public string BrokerId { get => _brokerId; set => _brokerId = value; }
            public OmmProtocol.SessionStatusEnum SessionStatus { get => _sessionStatus; set => _sessionStatus = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Content for notify type 2, 68 bytes: two 32-byte strings and a signed 4-byte change
        /// value.
        /// </summary>
        public class TheoPriceAdjustChangeNotify : KaitaiStruct
        {
            public TheoPriceAdjustChangeNotify()
            {
            }

            public static TheoPriceAdjustChangeNotify FromFile(string fileName)
            {
                return new TheoPriceAdjustChangeNotify(new KaitaiStream(fileName));
            }
            public TheoPriceAdjustChangeNotify(KaitaiStream p__io, OmmProtocol.Notification p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _underlying = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _changeVal = m_io.ReadS4le();
            }
            private string _underlying;
            private string _productId;
            private int _changeVal;
            private OmmProtocol m_root;
            private OmmProtocol.Notification m_parent;
            public string Underlying { get => _underlying; set => _underlying = value; }
            public string ProductId { get => _productId; set => _productId = value; }
            public int ChangeVal { get => _changeVal; set => _changeVal = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol.Notification M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-14 body of 140 bytes.
        /// </summary>
        public class PositionPublish : KaitaiStruct
        {
            public PositionPublish()
            {
            }

            public static PositionPublish FromFile(string fileName)
            {
                return new PositionPublish(new KaitaiStream(fileName));
            }
            public PositionPublish(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _portfolioId = m_io.ReadS4le();
                _securityId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _fundId = m_io.ReadS4le();
                _maturityDate = m_io.ReadS4le();
                _longQty = m_io.ReadS4le();
                _shortQty = m_io.ReadS4le();
                _longQtyToday = m_io.ReadS4le();
                _shortQtyToday = m_io.ReadS4le();
                _price = m_io.ReadS8le();
                _longPosPrice = m_io.ReadS8le();
                _shortPosPrice = m_io.ReadS8le();
                _realizedPnl = m_io.ReadS8le();
                _unrealizedPnl = m_io.ReadS8le();
                _unrealizedPnlMtt = m_io.ReadS8le();
                _delta = m_io.ReadS8le();
                _gamma = m_io.ReadS8le();
                _vega = m_io.ReadS8le();
                // Theta and rho are 4-byte ints here, unlike the 8-byte vega just before them. The
                // reader must keep these widths or the record length changes.
                _theta = m_io.ReadS4le();
                _rho = m_io.ReadS4le();
            }
            private int _portfolioId;
            private string _securityId;
            private int _fundId;
            private int _maturityDate;
            private int _longQty;
            private int _shortQty;
            private int _longQtyToday;
            private int _shortQtyToday;
            private long _price;
            private long _longPosPrice;
            private long _shortPosPrice;
            private long _realizedPnl;
            private long _unrealizedPnl;
            private long _unrealizedPnlMtt;
            private long _delta;
            private long _gamma;
            private long _vega;
            private int _theta;
            private int _rho;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public int PortfolioId { get => _portfolioId; set => _portfolioId = value; }
            public string SecurityId { get => _securityId; set => _securityId = value; }
            public int FundId { get => _fundId; set => _fundId = value; }
            public int MaturityDate { get => _maturityDate; set => _maturityDate = value; }
            public int LongQty { get => _longQty; set => _longQty = value; }
            public int ShortQty { get => _shortQty; set => _shortQty = value; }
            public int LongQtyToday { get => _longQtyToday; set => _longQtyToday = value; }
            public int ShortQtyToday { get => _shortQtyToday; set => _shortQtyToday = value; }
            public long Price { get => _price; set => _price = value; }
            public long LongPosPrice { get => _longPosPrice; set => _longPosPrice = value; }
            public long ShortPosPrice { get => _shortPosPrice; set => _shortPosPrice = value; }
            public long RealizedPnl { get => _realizedPnl; set => _realizedPnl = value; }
            public long UnrealizedPnl { get => _unrealizedPnl; set => _unrealizedPnl = value; }
            public long UnrealizedPnlMtt { get => _unrealizedPnlMtt; set => _unrealizedPnlMtt = value; }
            public long Delta { get => _delta; set => _delta = value; }
            public long Gamma { get => _gamma; set => _gamma = value; }
            public long Vega { get => _vega; set => _vega = value; }
            public int Theta { get => _theta; set => _theta = value; }
            public int Rho { get => _rho; set => _rho = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Type-20 body with the same 80-byte layout as MdsMsgTypeRfq.
        /// </summary>
        public class MdsMsgTypeMarketTrade : KaitaiStruct
        {
            public MdsMsgTypeMarketTrade()
            {
            }

            public static MdsMsgTypeMarketTrade FromFile(string fileName)
            {
                return new MdsMsgTypeMarketTrade(new KaitaiStream(fileName));
            }
            public MdsMsgTypeMarketTrade(KaitaiStream p__io, OmmProtocol p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _productId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _requestId = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _eventTime = m_io.ReadS8le();
                _transactTime = m_io.ReadS8le();
            }
            private string _productId;
            private string _requestId;
            private long _eventTime;
            private long _transactTime;
            private OmmProtocol m_root;
            private OmmProtocol m_parent;
            public string ProductId { get => _productId; set => _productId = value; }
            public string RequestId { get => _requestId; set => _requestId = value; }
            public long EventTime { get => _eventTime; set => _eventTime = value; }
            public long TransactTime { get => _transactTime; set => _transactTime = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol M_Parent
            {
                get { return m_parent; }
            }
        }
        /// <summary>
        /// Content for notify type 1, 37 bytes: a 32-byte underlying, a raw vol-type byte and a
        /// 4-byte maturity date.
        /// </summary>
        public class VolCurveChangeNotify : KaitaiStruct
        {
            public VolCurveChangeNotify()
            {
            }

            public static VolCurveChangeNotify FromFile(string fileName)
            {
                return new VolCurveChangeNotify(new KaitaiStream(fileName));
            }
            public VolCurveChangeNotify(KaitaiStream p__io, OmmProtocol.Notification p__parent = null, OmmProtocol p__root = null) : base(p__io)
            {
                m_parent = p__parent;
                m_root = p__root;
                _read();
            }
            private void _read()
            {
                _underlying = System.Text.Encoding.GetEncoding("ASCII").GetString(KaitaiStream.BytesTerminate(m_io.ReadBytes(32), 0, false));
                _volType = m_io.ReadU1();
                _maturityDate = m_io.ReadS4le();
            }
            private string _underlying;
            private byte _volType;
            private int _maturityDate;
            private OmmProtocol m_root;
            private OmmProtocol.Notification m_parent;
            public string Underlying { get => _underlying; set => _underlying = value; }
            public byte VolType { get => _volType; set => _volType = value; }
            public int MaturityDate { get => _maturityDate; set => _maturityDate = value; }

            [JsonIgnore]
            public OmmProtocol M_Root
            {
                get { return m_root; }
            }

            [JsonIgnore]
            public OmmProtocol.Notification M_Parent
            {
                get { return m_parent; }
            }
        }
        #endregion
    }
}
