/*
 * Keeps one TCP connection to a server that speaks a framed binary protocol. Each frame starts
 * with byte 2, holds its total length little-endian in bytes 1–2 and its message type in byte 3.
 * Callers queue frames through the Send overloads, and a sending task drains the queue, stamps a
 * packet number into bytes 4–7 of non-admin frames and writes them. A receiving task reads a
 * header and then a body, checks the length against the type and raises MessageArrived with the
 * parsed OmmProtocol. A heartbeat task and an auto-reconnect task also run, and all four poll the
 * shared token ct until Disconnect cancels it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Kaitai;
using Newtonsoft.Json;
using NLog;
using OmmBase.RunningEnv;

namespace OmmBase.BaseServices
{
    public class OmmTcpService
    {
        private readonly Logger _log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds complete frames waiting to be written. Any thread may enqueue through Send, but
        /// only SendingThreadFunc dequeues, so frames go out in the order they were queued.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> _sendingQueue = new();
        /// <summary>
        /// Administrative message types whose bytes 4–7 are left as built. SendingThreadFunc writes
        /// _packetNum into every other frame.
        /// </summary>
        private readonly int[] _skipPacketAdminType = new[]
        {
            (int) OmmProtocol.MessageTypeEnum.Logon, (int) OmmProtocol.MessageTypeEnum.HeartBeat, (int) OmmProtocol.MessageTypeEnum.LogonResponse,
            (int) OmmProtocol.MessageTypeEnum.Logout, (int) OmmProtocol.MessageTypeEnum.ResendRequest, (int) OmmProtocol.MessageTypeEnum.SequenceReset
        };

        /// <summary>
        /// Queue length above which SendingThreadFunc logs a size warning.
        /// </summary>
        private readonly int MAX_WARN_QUEUE_SIZE = 10;


        private CacheForCustomizedClaranceTcpProtocol _cacheForCustomizedClaranceTcpProtocol = new();
        private Task _autoReconnectingThread;
        private CancellationTokenSource _cancellationTokenSource;
        private Task _heartBeatThread;

        /// <summary>
        /// Backing field for IsConnect. SendNow reads it directly, so frames are dropped as soon as
        /// the flag goes false, even while the socket may still be open.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Endpoint from the last Initialize call, which AutoReconnectingFunc reuses to reconnect
        /// to the same server.
        /// </summary>
        private ServerIpAndPort _localIpAndPortCache;
        /// <summary>
        /// Next packet number for non-admin frames, starting at 1. Initialize does not reset it, so
        /// numbering continues across reconnects.
        /// </summary>
        private ulong _packetNum = 1;


        private Task _recvThread;
        private Task _sendingThread;
        /// <summary>
        /// Token polled by all four loops. Initialize replaces it together with
        /// _cancellationTokenSource once the old source has been cancelled.
        /// </summary>
        private CancellationToken ct;

        public OmmTcpService()
        {
            // Starts with an uncancelled source so the first Initialize can run its tasks under
            // it.
            _cancellationTokenSource = new CancellationTokenSource();
            ct = _cancellationTokenSource.Token;
        }

        public ulong PacketsSent { get; private set; }
        public ulong PacketsReceived { get; private set; }
        /// <summary>
        /// True only while all four background tasks report Running. It is false before the first
        /// successful Initialize, because the task fields are still null and their null Status
        /// never equals Running.
        /// </summary>
        public bool RunningNormally => _recvThread?.Status == TaskStatus.Running &&
                                       _sendingThread?.Status == TaskStatus.Running &&
                                       _autoReconnectingThread?.Status == TaskStatus.Running &&
                                       _heartBeatThread?.Status == TaskStatus.Running;

        public TcpClient TcpClientCore { get; private set; }

        public bool IsConnect
        {
            get => _isConnected;
            // Only a change from true to false closes the socket and raises Disconnected. Repeated
            // false assignments from Disconnect, Initialize or the reconnect loop therefore raise
            // the event once per connection.
            private set
            {
                if (!value && _isConnected)
                {
                    TcpClientCore?.Close();
                    Disconnected?.Invoke(this, new EventArgs());
                }

                _isConnected = value;
            }
        }

        public int QueueCount => _sendingQueue.Count;

        public bool EnableAutoReconnect { get; set; }

        public event EventHandler<TcpRecvEventArgs> MessageArrived;
        public event EventHandler<EventArgs> Connected;
        public event EventHandler<EventArgs> Disconnected;
        public event EventHandler<EventArgs> Reconnecting;

        /// <summary>
        /// Drops all queued frames and cancels the token so the background loops return. It then
        /// waits one second, closes the socket and clears IsConnect, which raises Disconnected.
        /// disableAutoReconnecting only clears EnableAutoReconnect, and a later Initialize does not
        /// set it back.
        /// </summary>
        public void Disconnect(bool disableAutoReconnecting = false)
        {
            _log.Info("Now disconnecting from server...");
            CleanTcpQueue();
            _cancellationTokenSource.Cancel();
            if (disableAutoReconnecting) EnableAutoReconnect = false;
            if (TcpClientCore != null)
            {
                Thread.Sleep(1000);
                TcpClientCore?.Close();
            }

            IsConnect = false;
        }

        /// <summary>
        /// Discards frames still waiting to be sent, so frames queued before a disconnect are not
        /// written on a later connection.
        /// </summary>
        private void CleanTcpQueue()
        {
            _log.Info("Cleaning TCP queued packets.");
            while (!_sendingQueue.IsEmpty)
            {
                _sendingQueue.TryDequeue(out _);
            }
        }

        /// <summary>
        /// Connects synchronously, and the TcpClient constructor throws if the connection fails. On
        /// success it starts each of the four background tasks that is not already running, then
        /// raises Connected. AutoReconnectingFunc also calls it from its own task; that task is
        /// still Running at that point, so it is kept rather than recreated.
        /// </summary>
        public void Initialize(ServerIpAndPort serverIpAndPort)
        {
            _log.Info("Connecting to server....");
            _localIpAndPortCache = serverIpAndPort;
            // A source already cancelled by Disconnect would make the new tasks stop at once, so a
            // fresh source and token are created first.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                ct = _cancellationTokenSource.Token;
            }
            // Marks the previous connection as gone before TcpClientCore is replaced. If the old
            // client was still flagged as connected, this closes it and raises Disconnected.
            IsConnect = false;
            TcpClientCore = new TcpClient(serverIpAndPort.IpAddress, serverIpAndPort.Port);
            TcpClientCore.NoDelay = true;
            if (TcpClientCore.Connected)
            {
                IsConnect = true;
                _log.Info("Connected to: {0}:{1}", serverIpAndPort.IpAddress, serverIpAndPort.Port);
                //Create threads
                if (_recvThread?.Status != TaskStatus.Running)
                {
                    _recvThread = new Task(RecvDataFunc, _cancellationTokenSource.Token);
                    _recvThread.Start();
                }

                if (_sendingThread?.Status != TaskStatus.Running)
                {
                    _sendingThread = new Task(SendingThreadFunc, _cancellationTokenSource.Token);
                    _sendingThread.Start();
                }

                if (_heartBeatThread?.Status != TaskStatus.Running)
                {
                    _heartBeatThread = new Task(HeartBeatFunc, _cancellationTokenSource.Token);
                    _heartBeatThread.Start();
                }

                if (_autoReconnectingThread?.Status != TaskStatus.Running)
                {
                    _autoReconnectingThread = new Task(AutoReconnectingFunc, _cancellationTokenSource.Token);
                    _autoReconnectingThread.Start();
                }

                OnConnected();
            }
        }

        private void OnConnected()
        {
            Connected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Builds a header-only frame: MessageLength equals the header size and no body is set.
        /// Send(OmmProtocol) accepts a bodiless packet only when its type is HeartBeat.
        /// </summary>
        private OmmProtocol GetHeartBeatPacket()
        {
            var time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            return new OmmProtocol
            {
                StartOfMessage = 2, MessageLength = OmmProtocolLength.PacketHeader, MessageType = (byte) OmmProtocol.MessageTypeEnum.HeartBeat,
                GroupId = GroupId, UserId = UserId,
                SendingTime = time, PossibleResending = 0,
                OrigSendingTime = 0, Reserved = 0
            };
        }

        private void DebugMessage(string msg, OmmProtocol item)
        {
            // Logon messages are logged without their content, and all other messages are
            // serialized to JSON in full.
            if (item.MessageTypeEnumValue == OmmProtocol.MessageTypeEnum.Logon)
                _log.Debug(
                    $"{msg}:LoginAsync Message sending [content hidden]...");
            else
                _log.Debug($"{msg}:{JsonConvert.SerializeObject(item)}");
        }

        /// <summary>
        /// Logs a frame as space-separated hex. Logon frames, identified by byte 3, show only their
        /// length. Frames of three bytes or fewer are always dumped in full.
        /// </summary>
        public static void DebugMessage(Logger logger, string msg, byte[] item)
        {
            if (item.Length > 3 && item[3] == (byte) OmmProtocol.MessageTypeEnum.Logon)
            {
                logger.Debug($"{msg}:Length:{item.Length}[content hidden]");
                return;
            }

            logger.Debug($"{msg}:Length:{item.Length}[" + BitConverter.ToString(item).Replace("-", " ") + "]");
        }

        /// <summary>
        /// Starts an asynchronous write of one frame. A null frame or a cleared connection flag
        /// drops the frame with a log entry. Errors from getting the stream or starting the write
        /// are logged and not rethrown.
        /// </summary>
        private void SendNow(byte[] data)
        {
            try
            {
                if (data == null)
                {
                    _log.Fatal("Got null item in TCP sending queue, ignore! CHECK YOUR CODE.");
                    return;
                }

                if (!_isConnected)
                {
                    _log.Warn("Connection was disconnected! Ignore this sending.");
                    return;
                }

                var networkStream = TcpClientCore.GetStream();
                Thread.Sleep(1000);
                // The frame is passed as the async state, so EndSend can log exactly the bytes
                // whose write it completes.
                networkStream.BeginWrite(data, 0, data.Length, EndSend, data);
            }
            catch (Exception e)
            {
                _log.Error(e, "TCP sending failed!");
                DebugMessage(_log, "TCP sending failed bytes", data);
            }
        }

        /// <summary>
        /// Completion callback for BeginWrite: it finishes the write on the client's stream and
        /// logs the bytes as sent or as failed. Exceptions are only logged.
        /// </summary>
        private void EndSend(IAsyncResult result)
        {
            var sentBytes = (byte[]) result.AsyncState;
            try
            {
                TcpClientCore.GetStream().EndWrite(result);
                DebugMessage(_log, "sent bytes", sentBytes);
            }
            catch (Exception e)
            {
                _log.Error(e, "TCP sending failed!");
                DebugMessage(_log, "TCP sending failed bytes", sentBytes);
            }
        }

        /// <summary>
        /// Queues a byte array exactly as given. SendingThreadFunc reads the length from bytes 1–2
        /// and the type from byte 3, so callers must pass a complete frame. Nothing is queued while
        /// disconnected.
        /// </summary>
        public void Send(byte[] item)
        {
            if (IsConnect) _sendingQueue.Enqueue(item);
            else _log.Error("Tcp is not connected, sending failed!");
        }

        /// <summary>
        /// Picks the message type by matching the name of T against the MessageTypeEnum member
        /// names, so Send&lt;Logon&gt;(body) sends type Logon. T is not checked against the runtime
        /// type of subItem, and a name with no matching member throws. The group and user ids come
        /// from the current GroupId and UserId.
        /// </summary>
        public void Send<T>(KaitaiStruct subItem)
        {
            if (!Enum.TryParse<OmmProtocol.MessageTypeEnum>(typeof(T).Name, out var messageType))
                throw new Exception("Message type unknown!");
            var time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var packet = new OmmProtocol
            {
                StartOfMessage = 2, MessageType = (byte) messageType,
                GroupId = GroupId, UserId = UserId,
                PossibleResending = 0,
                OrigSendingTime = 0, Reserved = 0,
                SendingTime = time,
                MessageBody = subItem
            };
            Send(packet);
        }

        /// <summary>
        /// Turns a packet into bytes and queues them. A packet with a body is built in full, and a
        /// bodiless packet is accepted only for HeartBeat, as header-only bytes; any other bodiless
        /// packet throws ArgumentException. The packet is logged before the connection check, so
        /// packets that are then dropped still appear in the debug log.
        /// </summary>
        public void Send(OmmProtocol item)
        {
            DebugMessage("Queueing packet", item);
            if (!IsConnect)
            {
                _log.Error("TCP is not connected, sending canceled!");
                return;
            }

            if (item.MessageBody == null)
            {
                if (item.MessageType != (byte) OmmProtocol.MessageTypeEnum.HeartBeat)
                {
                    _log.Fatal("MESSAGE WITH NULL BODY FOUND!");
                    _log.Fatal(JsonConvert.SerializeObject(item) ?? "");
                    throw new ArgumentException("MESSAGE WITH NULL BODY FOUND!");
                }
                else
                {
                    _sendingQueue.Enqueue(item.BuildBaseProtocolBytes());
                    return;
                }
            }
            else
            {
                _sendingQueue.Enqueue(item.BuildFullProtocolBytes());
            }
        }

        /// <summary>
        /// Parses one complete frame and raises MessageArrived on the receiving task, so handlers
        /// hold up further reads until they return. A null body on a non-heartbeat type means the
        /// type is unknown, and the frame is dropped. Exceptions from parsing or from handlers are
        /// logged with a hex dump and swallowed.
        /// </summary>
        private void OnMessageArrived(byte[] incomingBytes)
        {
            try
            {
                var deserialization =
                    new OmmProtocol(new KaitaiStream(incomingBytes));
                if (deserialization.MessageBody == null)
                    if (deserialization.MessageType != (byte) OmmProtocol.MessageTypeEnum.HeartBeat)
                    {
                        _log.Fatal($"Unknown message type: {deserialization.MessageType}");
                        _log.Fatal("Ignoring...");
                        return;
                    }

                if (IsLogPacketToFile(deserialization))
                    _log.Debug("Got Message:" + JsonConvert.SerializeObject(deserialization));

                MessageArrived?.Invoke(this, new TcpRecvEventArgs {OmmProtocol = deserialization});

            }
            catch (Exception e)
            {
                _log.Fatal(e, "Failed in deserialization or processing...");
                _log.Fatal($"Length:{incomingBytes.Length}[" + BitConverter.ToString(incomingBytes).Replace("-", " ") + "]");
            }
        }

        /// <summary>
        /// Decides whether a received packet goes to the debug log. The TcpPackets switch gates
        /// everything, market quotes and top-of-book messages each have their own switch, and every
        /// other type is logged.
        /// </summary>
        private static bool IsLogPacketToFile(OmmProtocol deserialization)
        {
            if (!LogsEnable.TcpPackets) return false;
            return deserialization.MessageType switch
            {
                (byte) OmmProtocol.MessageTypeEnum.MdsMsgTypeMarketQuote => LogsEnable.MarketDataQuote,
                (byte) OmmProtocol.MessageTypeEnum.MdsMsgTypeTopOfBook => LogsEnable.MarketDataTopOfBook,
                _ => true
            };
        }

        protected virtual void OnReconnecting()
        {
            Reconnecting?.Invoke(this, EventArgs.Empty);
        }

        public int UserId { get; set; }

        public short GroupId { get; set; }

        /// <summary>
        /// The outer loop waits for a connected client and takes its stream. The inner loop reads
        /// one frame at a time from that stream and breaks back to the outer loop on disconnect, so
        /// the stream of a reconnected client is picked up.
        /// </summary>
        private void RecvDataFunc()
        {
            Thread.CurrentThread.Name = "RecvDataFunc";
            // Lets the disconnect warning be logged once per disconnection; it is re-armed when
            // data arrives again.
            var disconnectedSignal = true;
            _log.Info("RecvDataFunc started...");
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    _log.Debug("RecvDataFunc stopping...");
                    TcpClientCore?.Close();
                    return;
                }

                // With no client yet, or no connection, it polls once a second until Initialize
                // succeeds.
                if (TcpClientCore == null || !TcpClientCore.Connected || !IsConnect)
                {
                    //for netStream create..
                    Thread.Sleep(1000);
                    continue;
                }

                // The stream is taken once per connection, and the inner loop reuses it until the
                // connection drops.
                var netStream = TcpClientCore.GetStream();

                while (true)
                {
                    if (ct.IsCancellationRequested)
                    {
                        _log.Debug("RecvDataFunc stopping...");
                        TcpClientCore?.Close();
                        return;
                    }

                    if (TcpClientCore == null || !TcpClientCore.Connected || !IsConnect)
                    {
                        if (disconnectedSignal)
                        {
                            disconnectedSignal = false;
                            _log.Warn("TCP is unconnected! Status changed!");
                        }

                        break; //for recreate netstream at first loop
                    }

                    // Blocking reads start only when DataAvailable is true. Otherwise the loop
                    // sleeps 30 ms and re-checks cancellation and connection state.
                    if (TcpClientCore is {Connected: true} && netStream.DataAvailable)
                    {
                        if (!disconnectedSignal) disconnectedSignal = true; //reactive the log for connect exception...
                        // The frame is counted before it is read, so frames that later fail or are
                        // discarded are counted too.
                        PacketsReceived++;
                        // A body longer than this buffer gets a new buffer of exactly its length.
                        var data = new byte[1000]; // magic number

                        using var buffMs = new MemoryStream();
                        try
                        {
                            // A single Read may return fewer bytes than asked for, so a short
                            // header is completed in a loop. A zero-byte read means the server
                            // closed the stream in the middle of a frame.
                            var read = netStream.Read(data, 0, OmmProtocolLength.PacketHeader);
                            if (read < OmmProtocolLength.PacketHeader)
                            {
                                while (read != OmmProtocolLength.PacketHeader)
                                {
                                    var readNow = netStream.Read(data, read, OmmProtocolLength.PacketHeader - read);
                                    if (readNow == 0)
                                    {
                                        IsConnect = false;
                                        throw new EndOfStreamException("The server closed the connection in the middle of a message.");
                                    }
                                    read += readNow;
                                }

                                if (ct.IsCancellationRequested)
                                {
                                    _log.Debug("RecvDataFunc stopping...");
                                    TcpClientCore?.Close();
                                    return;
                                }
                            }

                            // Body length is the little-endian total in bytes 1–2 minus the header
                            // size. For example, bytes 0x2C 0x01 give 44 + 256 = 300 bytes in
                            // total, so 300 − PacketHeader body bytes follow.
                            var length = data[1] + (data[2] << 8) - OmmProtocolLength.PacketHeader;

                            // A total shorter than the header means the stream is out of step. The
                            // header is logged, and every byte currently available is read and
                            // dropped to try to realign with a later frame.
                            if (length < 0)
                            {
                                _log.Fatal("UNEXPECTED MESSAGE HEADER!");
                                var dataError = new byte[OmmProtocolLength.PacketHeader];
                                Array.Copy(data, dataError, OmmProtocolLength.PacketHeader);
                                DebugMessage(_log, "Check the server data", dataError);
                                _log.Fatal("!!!!!!!!!NOW WILL THROW ALL REST DATA IN BUFF!!!!!!!!");
                                var buff = new byte[TcpClientCore.Available];
                                netStream.Read(buff, 0, TcpClientCore.Available);
                                continue;
                            }

                            // The header goes into buffMs first, so incomingData holds the whole
                            // frame that OmmProtocol parses.
                            buffMs.Write(data, 0, OmmProtocolLength.PacketHeader);
                            if (length > data.Length) data = new byte[length];
                            // Header-only frames such as heartbeats have a body length of 0 and
                            // skip the body read.
                            read = length == 0 ? 0 : netStream.Read(data, 0, length);
                            while (read != length)
                            {
                                var readNow = netStream.Read(data, read, length - read);
                                if (readNow == 0)
                                {
                                    IsConnect = false;
                                    throw new EndOfStreamException("The server closed the connection in the middle of a message.");
                                }
                                read += readNow;
                                if (ct.IsCancellationRequested)
                                {
                                    _log.Debug("RecvDataFunc stopping...");
                                    TcpClientCore?.Close();
                                    return;
                                }
                            }

                            buffMs.Write(data, 0, length);
                            var incomingData = buffMs.ToArray();
                            // A frame whose length does not fit its type, or whose type is
                            // unknown, is skipped. Debug.Fail has effect only in debug builds, so
                            // release builds just move on to the next frame.
                            if (!(OmmProtocolLengthVerify.Instance.VerifyLength(incomingData[3], length)))
                            {
                                Debug.Fail(
                                    $"PLEASE CHECK YOUR CODE! MESSAGE TYPE AND LENGTH DOES NOT MATCHING OR UNKNOWN MSG TYPE: {incomingData[3]}, REPORT THIS TO JAVA TEAM OR CORE TEAM!"); //DEBUG ONLY!!
                                continue;
                            }

                            OnMessageArrived(incomingData);
                        }
                        catch (Exception e)
                        {
                            // Read and framing errors are logged, and the loop carries on. After
                            // an end-of-stream error IsConnect is already false, so the next pass
                            // breaks to the outer loop.
                            _log.Fatal(e, "Can not read the stream!");
                        }
                    }
                    else
                    {
                        Thread.Sleep(30);
                    }
                }
            }
        }

        /// <summary>
        /// Every 10 seconds it checks the socket. If the socket has dropped and EnableAutoReconnect
        /// is set, it raises Reconnecting, calls Initialize and then waits another 10 seconds, so
        /// attempts come about 20 seconds apart. Failed attempts are logged and retried on a later
        /// pass.
        /// </summary>
        private void AutoReconnectingFunc()
        {
            Thread.CurrentThread.Name = "AutoReconnectingFunc";
            _log.Info("AutoReconnectingFunc started...");
            while (true)
            {
                try
                {
                    if (ct.IsCancellationRequested)
                    {
                        _log.Debug("AutoReconnectingFunc stopping...");
                        return;
                    }

                    if (!TcpClientCore.Connected && EnableAutoReconnect)
                    {
                        _log.Error("TCP HAS BEEN DISCONNECTED! RECONNECTING...");
                        // The flag is cleared first, so Disconnected fires, at most once, before
                        // Reconnecting.
                        IsConnect = false;
                        try
                        {
                            OnReconnecting();
                            Initialize(_localIpAndPortCache);
                        }
                        catch (Exception e)
                        {
                            _log.Error(e, "Error while reconnecting...");
                        }

                        Thread.Sleep(10000);
                    }
                }
                catch (Exception e)
                {
                    _log.Error(e, "Erros during reconnecting...");
                }

                Thread.Sleep(10000);
            }
        }

        /// <summary>
        /// Queues a heartbeat, then waits 30 seconds in one-second steps so cancellation is noticed
        /// within about a second. While the socket is down it polls every second instead.
        /// </summary>
        private void HeartBeatFunc()
        {
            Thread.CurrentThread.Name = "HeartBeatFunc";
            _log.Info("HeartBeatFunc started...");
            while (true)
            {
                var sec = 30;
                if (ct.IsCancellationRequested)
                {
                    _log.Debug("HeartBeatFunc stopping...");
                    return;
                }

                try
                {
                    if (TcpClientCore.Connected)
                    {
                        var packet = GetHeartBeatPacket();
                        _log.Debug("enqueue heartbeat packet.");
                        Send(packet);
                        while (sec-- > 0)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                _log.Debug("HeartBeatFunc stopping...");
                                return;
                            }

                            Thread.Sleep(1000);
                        }
                    }
                    else
                        Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    _log.Fatal(e, "Error while HeartBeatFunc...");
                }
            }
        }




        /// <summary>
        /// The only consumer of _sendingQueue. Each pass takes one frame, checks its length against
        /// its type, stamps a packet number into non-admin frames and hands the frame to SendNow.
        /// After a send it loops again without sleeping, so a backlog drains back to back; it
        /// sleeps 30 ms only when the queue is empty or a pass threw.
        /// </summary>
        private void SendingThreadFunc()
        {
            Thread.CurrentThread.Name = "SendingThreadFunc";
            _log.Info("SendingThreadFunc started...");
            var lastTime = DateTime.Now;
            while (true)
            {
                if (ct.IsCancellationRequested)
                {
                    _log.Debug("SendingThreadFunc stopping...");
                    return;
                }

                try
                {
                    if (!_sendingQueue.IsEmpty)
                    {
                        _sendingQueue.TryDequeue(out var sendingData);
                        if (sendingData == null)
                        {
                            _log.Fatal("Got null item in TCP sending queue, ignore! CHECK YOUR CODE.");
                            continue;
                        }

                        DebugMessage(_log, "dequeued bytes", sendingData);
                        // Same length rule as on receive, but here a mismatch only triggers
                        // Debug.Fail, and the frame is still sent.
                        var length = sendingData[1] + (sendingData[2] << 8) - OmmProtocolLength.PacketHeader;
                        if (!OmmProtocolLengthVerify.Instance.VerifyLength(sendingData[3], length))
                            Debug.Fail("Message type and length does not matching, CHECK YOUR CODE!");

                        if (!_skipPacketAdminType.Contains(sendingData[3]))
                        {
                            // Copies the first four of the eight bytes BitConverter gives for
                            // _packetNum, in machine byte order, into bytes 4–7, then increments
                            // the counter. Numbers 1, 2, 3 and so on therefore go only to
                            // non-admin frames, in send order.
                            Array.Copy(BitConverter.GetBytes(_packetNum++), 0, sendingData, 4, 4);
                        }

                        SendNow(sendingData);
                        //flood control
                        if (_sendingQueue.Count > MAX_WARN_QUEUE_SIZE)
                            if (lastTime.AddSeconds(10) < DateTime.Now)
                            {
                                // warning cooldown 10s
                                _log.Warn($"TCP SENDING QUEUE SIZE: {_sendingQueue.Count}");
                                lastTime = DateTime.Now;
                            }

                        // Counts each non-null frame that was dequeued and passed to SendNow.
                        PacketsSent++;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    _log.Fatal(e, "Error while SendingThreadFunc...");
                }

                Thread.Sleep(30);
            }
        }
    }

    /// <summary>
    /// Byte cache and frame splitter for raw received data. It uses the same frame layout as
    /// OmmTcpService: start byte 2 and the total length in bytes 1–2.
    /// </summary>
    internal class CacheForCustomizedClaranceTcpProtocol
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        private readonly int _cacheTotal = 0;
        private int _messageEndPos = 0;

        /// <summary>
        /// A fixed buffer of 999999 bytes; AddRawData throws rather than grow it.
        /// </summary>
        public byte[] CacheBytes { get; set; } = new byte[999999];

        public bool PackageLeft()
        {
            if (_cacheTotal <= OmmProtocolLength.PacketHeader) return false;
            if (_cacheTotal <= 0) return false;

            return (_messageEndPos < _cacheTotal) == false;
        }


        /// <summary>
        /// Splits a buffer of back-to-back frames into separate arrays. It walks forward by each
        /// frame's total length while the next byte is the start marker 2. For frames of 20 and 30
        /// bytes, pos goes 0 → 20 → 50 and two arrays come back. It returns null if a frame runs
        /// past the end of data, and logs the buffer when no frame was found.
        /// </summary>
        public static List<byte[]> GetPackages(byte[] data)
        {
            var pos = 0;
            var result = new List<byte[]>();
            while (pos < data.Length && data[pos] == 2)
            {
                var tarLen = data[pos + 1] + (data[pos + 2] << 8); //buffer's length
                if (pos + tarLen > data.Length)
                {
                    _log.Fatal("TCP RECV BUFFER ERROR!");
                    _log.Fatal("ADDIDTION REGROUP NEEDED!");
                    _log.Fatal("PACKAGE MIGHT BE MISSING WITH NEXT INCORRECT UNPACKING!!!");
                    return null;
                }

                using var bytes = new MemoryStream();
                bytes.Write(data, pos, tarLen);
                result.Add(bytes.ToArray());
                pos += tarLen;
            }

            if (result.Count == 0)
            {
                OmmTcpService.DebugMessage(_log, "0 count of message...", data);
            }

            _log.Debug($">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>list count{result.Count}");
            return result;
        }


        /// <summary>
        /// Takes the frame at the front of CacheBytes, sized by its bytes 1–2, and moves the
        /// remaining bytes to the front. It returns false with null data when too few bytes are
        /// buffered, and throws when PackageLeft reports nothing to take.
        /// </summary>
        public bool GetPackage(out byte[] data)
        {
            if (!PackageLeft()) throw new ArgumentException("DESIGN PROBLEM! -- JANE ROE");
            var tarLen = CacheBytes[1] + (CacheBytes[2] << 8); //buffer's length
            if (tarLen > _messageEndPos + 1)
            {
                data = null;
                return false;
            }

            using var bytes = new MemoryStream();
            bytes.Write(CacheBytes, 0, tarLen);
            _messageEndPos -= tarLen;
            if (_messageEndPos != 0)
                Array.Copy(CacheBytes, tarLen, CacheBytes, 0, _messageEndPos - tarLen);
            data = bytes.ToArray();
            return true;
        }

        /// <summary>
        /// Appends data after the bytes already cached and advances _messageEndPos by its length.
        /// It throws when the data would not fit in CacheBytes.
        /// </summary>
        public bool AddRawData(byte[] data)
        {
            if (data.Length + _messageEndPos
                > CacheBytes.Length)
            {
                throw new ArgumentException("DESIGN PROBLEM! -- JANE ROE");
            }

            Array.Copy(data, 0, CacheBytes, _messageEndPos + 1, data.Length);
            _messageEndPos += data.Length;
            return true;
        }
    }
}
