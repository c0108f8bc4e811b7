using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the channel of a <see cref="SinumerikDeviceConnection"/> to the NCK: an
    /// ISO-on-TCP link (RFC 1006, port 102) with the endpoint's TSAPs, S7 setup communication,
    /// NCK variable reads and writes (S7 read/write variable, NCK item syntax 0x82), file
    /// download and upload (S7 functions 0x1A-0x1F) and the NC trace (PI service 0x28).
    /// </summary>
    /// <remarks>
    /// The channel frames its telegrams itself (TPKT + COTP data header, S7 header) over a
    /// blocking socket. Operations never throw: they return an <see cref="NckStatus"/> that
    /// states the outcome, and set the status of each node they served.
    /// </remarks>
    internal sealed class SinumerikDeviceConnectionChannel : NckDeviceConnectionChannel
    {
        /// <summary>The ISO-on-TCP port.</summary>
        public const int IsoTcpPort = 102;

        /// <summary>The PDU size asked for in the setup communication.</summary>
        public const int RequestedPduSize = 480;

        /// <summary>The local TSAP used when the endpoint states none (PG, rack 0, slot 0).</summary>
        public static readonly byte[] DefaultLocalTsap = new byte[] { 0x01, 0x00 };

        private const byte ProtocolId = 0x32;
        private const byte JobType = 0x01;
        private const byte AckDataType = 0x03;
        private const byte SetupCommunicationFunction = 0xF0;
        private const byte ReadVariable = 0x04;
        private const byte WriteVariable = 0x05;
        private const byte NckSyntax = 0x82;
        private const byte ItemSuccess = 0xFF;
        private const byte RequestDownload = 0x1A;
        private const byte DownloadBlock = 0x1B;
        private const byte DownloadEnded = 0x1C;
        private const byte StartUpload = 0x1D;
        private const byte Upload = 0x1E;
        private const byte EndUpload = 0x1F;
        private const byte PiService = 0x28;

        /// <summary>The PI service that starts an NC trace.</summary>
        public const string TracePiService = "_N_TRACE_";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int nckMpiAddress;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TcpClient client;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NetworkStream stream;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isConnected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isOpened;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool keepConnected;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pduSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort pduReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikDeviceConnectionChannel"/> class.
        /// </summary>
        /// <param name="connection">The connection the channel serves.</param>
        public SinumerikDeviceConnectionChannel(SinumerikDeviceConnection connection)
            : base(connection)
        {
            this.nckMpiAddress = (this.EndPoint as IPDeviceEndpoint)?.NckMpiAddress ?? IPDeviceEndpoint.DefaultNckMpiAddess;
            this.pduSize = 240;
        }

        /// <inheritdoc />
        public override bool IsConnected => this.isConnected && this.client != null && this.client.Connected;

        /// <summary>Gets the PDU size agreed with the device.</summary>
        public int PduSize => this.pduSize;

        /// <summary>
        /// Gets the remote TSAP of the NCK: the endpoint's, otherwise an S7 connection (type 3) to
        /// the NCK MPI address of the endpoint (13 unless the endpoint states another).
        /// </summary>
        internal byte[] GetRemoteTsap()
        {
            if (this.RemoteTSAP != null)
            {
                return this.RemoteTSAP;
            }

            return new byte[] { 0x03, (byte)this.nckMpiAddress };
        }

        /// <summary>
        /// Reads the value of one node.
        /// </summary>
        internal NckStatus a(NckDataNode node)
        {
            return this.a(new NckDataNode[] { node });
        }

        /// <summary>
        /// Reads the values of the nodes, in as few requests as the PDU size allows.
        /// </summary>
        internal NckStatus a(NckDataNode[] nodes)
        {
            return this.Execute(() =>
            {
                foreach (NckDataNode[] batch in this.Batch(nodes, node => 10, node => 5 + Math.Max(node.Type.Size, 0)))
                {
                    this.ReadBatch(batch);
                }

                ThrowFirstNodeError(nodes);
            });
        }

        /// <summary>
        /// Writes the value of one node.
        /// </summary>
        internal NckStatus b(NckDataNode node)
        {
            return this.b(new NckDataNode[] { node });
        }

        /// <summary>
        /// Writes the values of the nodes, in as few requests as the PDU size allows.
        /// </summary>
        internal NckStatus b(NckDataNode[] nodes)
        {
            return this.Execute(() =>
            {
                foreach (NckDataNode[] batch in this.Batch(nodes, node => 15 + Math.Max(node.Type.Size, 0), node => 1))
                {
                    this.WriteBatch(batch);
                }

                ThrowFirstNodeError(nodes);
            });
        }

        /// <summary>
        /// Starts an NC trace with the setup given: the PI service <see cref="TracePiService"/>
        /// with the trace number, axis, signal, duration, trigger and trigger level as arguments.
        /// </summary>
        internal NckStatus a(NckTraceSetup traceSetup)
        {
            return this.Execute(() =>
            {
                Guard.NotNull(traceSetup, nameof(traceSetup));
                this.StartPiService(
                    TracePiService,
                    traceSetup.Trace?.Number.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "1",
                    traceSetup.Axis?.Name ?? string.Empty,
                    traceSetup.Signal?.Name ?? string.Empty,
                    traceSetup.Duration.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ((int)traceSetup.Trigger).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    traceSetup.TriggerLevel.ToString(System.Globalization.CultureInfo.InvariantCulture));
            });
        }

        /// <summary>
        /// Downloads a file to the device: request download (0x1A) with the file name and length,
        /// download blocks (0x1B) with the content, download ended (0x1C).
        /// </summary>
        internal NckStatus a(string fileName, byte[] data)
        {
            return this.Execute(() =>
            {
                Guard.NotNullOrEmpty(fileName, nameof(fileName));
                byte[] content = data ?? Array.Empty<byte>();
                byte[] name = FileNameBytes(fileName);

                List<byte> request = FileParameter(RequestDownload, 0x00, name);
                request.Add((byte)(content.Length >> 24));
                request.Add((byte)(content.Length >> 16));
                request.Add((byte)(content.Length >> 8));
                request.Add((byte)content.Length);
                this.Exchange(request.ToArray(), Array.Empty<byte>(), RequestDownload);

                int chunk = Math.Max(this.pduSize - 12 - (9 + name.Length) - 4, 16);
                int offset = 0;
                do
                {
                    int length = Math.Min(chunk, content.Length - offset);
                    bool last = offset + length >= content.Length;
                    List<byte> block = new List<byte> { (byte)(length >> 8), (byte)length, 0x00, 0xFB };
                    block.AddRange(new ArraySegment<byte>(content, offset, length));
                    this.Exchange(FileParameter(DownloadBlock, last ? (byte)0x00 : (byte)0x01, name).ToArray(), block.ToArray(), DownloadBlock);
                    offset += length;
                }
                while (offset < content.Length);

                this.Exchange(FileParameter(DownloadEnded, 0x00, name).ToArray(), Array.Empty<byte>(), DownloadEnded);
            });
        }

        /// <summary>
        /// Uploads a file from the device: start upload (0x1D) with the file name, upload (0x1E)
        /// until the device states the last block, end upload (0x1F).
        /// </summary>
        internal NckStatus a(string fileName, out byte[] data)
        {
            byte[] result = Array.Empty<byte>();
            NckStatus status = this.Execute(() =>
            {
                Guard.NotNullOrEmpty(fileName, nameof(fileName));
                byte[] name = FileNameBytes(fileName);

                this.Exchange(FileParameter(StartUpload, 0x00, name).ToArray(), Array.Empty<byte>(), StartUpload, out byte[] started);
                if (started.Length < 8)
                {
                    throw new IOException("The device sent no upload identifier.");
                }

                byte[] uploadId = new byte[] { started[4], started[5], started[6], started[7] };
                using (MemoryStream content = new MemoryStream())
                {
                    bool more;
                    do
                    {
                        byte[] block = this.Exchange(UploadParameter(Upload, uploadId), Array.Empty<byte>(), Upload, out byte[] parameter);
                        more = parameter.Length > 1 && parameter[1] == 0x01;
                        if (block.Length >= 4)
                        {
                            int length = Math.Min((block[0] << 8) | block[1], block.Length - 4);
                            content.Write(block, 4, length);
                        }
                    }
                    while (more);

                    this.Exchange(UploadParameter(EndUpload, uploadId), Array.Empty<byte>(), EndUpload);
                    result = content.ToArray();
                }
            });

            data = result;
            return status;
        }

        /// <inheritdoc />
        protected override NckStatus OpenCore()
        {
            NckStatus status = new NckStatus();
            if (string.IsNullOrEmpty(this.Address))
            {
                status.SetCode(NckStatusCode.BadRequest);
                status.SetInnerException(new InvalidOperationException("The endpoint of the device states no address."));
                return status;
            }

            this.isOpened = true;
            return status;
        }

        /// <inheritdoc />
        /// <exception cref="SocketException">The device could not be reached.</exception>
        /// <exception cref="IOException">The device refused the connection.</exception>
        protected override NckStatus ConnectCore()
        {
            if (!this.isOpened)
            {
                throw new InvalidOperationException("The channel is not opened.");
            }

            if (this.IsConnected)
            {
                // A pooled channel is connected already: tell the connection that joins it.
                this.OnConnected(EventArgs.Empty);
                return new NckStatus();
            }

            this.Link();
            this.keepConnected = true;
            this.ResetWatchDog();
            this.OnConnected(EventArgs.Empty);
            return new NckStatus();
        }

        /// <summary>
        /// Opens the socket, the ISO connection and the S7 communication.
        /// </summary>
        private void Link()
        {
            this.Release();
            TcpClient tcp = new TcpClient();
            try
            {
                Task connecting = tcp.ConnectAsync(this.Address, IsoTcpPort);
                int timeout = this.ConnectTimeout > 0 ? this.ConnectTimeout : NckDeviceConnection.DefaultTimeout;
                if (!connecting.Wait(timeout))
                {
                    throw new TimeoutException();
                }

                tcp.NoDelay = true;
                tcp.ReceiveTimeout = this.ReceiveTimeout > 0 ? this.ReceiveTimeout : NckDeviceConnection.DefaultTimeout;
                tcp.SendTimeout = this.TransmitTimeout > 0 ? this.TransmitTimeout : NckDeviceConnection.DefaultTimeout;
                this.client = tcp;
                this.stream = tcp.GetStream();

                this.ConnectIso();
                this.SetupCommunication();
            }
            catch (AggregateException ex) when (ex.InnerException != null)
            {
                this.Release();
                tcp.Dispose();
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            catch
            {
                this.Release();
                tcp.Dispose();
                throw;
            }

            this.isConnected = true;
        }

        /// <summary>
        /// Links again after the device dropped the link, while the connection wants to stay
        /// connected; raises <see cref="NckDeviceConnectionChannel.Connected"/> on success.
        /// </summary>
        /// <returns><see langword="true"/> if the channel is connected.</returns>
        private bool TryReconnect()
        {
            if (this.IsConnected)
            {
                return true;
            }

            if (!this.keepConnected || !this.isOpened)
            {
                return false;
            }

            try
            {
                this.Link();
            }
            catch (Exception ex)
            {
                NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
                return false;
            }

            this.OnConnected(EventArgs.Empty);
            return true;
        }

        /// <inheritdoc />
        protected override NckStatus CloseCore()
        {
            bool wasConnected = this.isConnected;
            this.keepConnected = false;
            this.Release();
            this.isOpened = false;
            if (wasConnected)
            {
                this.OnDisconnected(EventArgs.Empty);
            }

            return new NckStatus();
        }

        /// <summary>
        /// Checks the link at the watchdog interval: a link the device dropped disconnects the
        /// channel, and the channel links again while its connection wants to stay connected.
        /// </summary>
        internal override Task RunWatchDogAsync()
        {
            // Events are raised outside the lock: their handlers take the connection's state lock,
            // which a reading thread holds while it waits for this lock.
            bool dropped = false;
            bool relinked = false;
            lock (this.SyncRoot)
            {
                if (this.isConnected && !this.IsLinkAlive())
                {
                    this.Release();
                    dropped = true;
                }

                if (!this.isConnected && this.keepConnected && this.isOpened)
                {
                    try
                    {
                        this.Link();
                        relinked = true;
                    }
                    catch (Exception ex)
                    {
                        NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
                    }
                }
            }

            if (dropped)
            {
                this.OnDisconnected(EventArgs.Empty);
            }

            if (relinked)
            {
                this.OnConnected(EventArgs.Empty);
            }

            return Task.CompletedTask;
        }

        private bool IsLinkAlive()
        {
            try
            {
                Socket socket = this.client?.Client;
                if (socket == null || !socket.Connected)
                {
                    return false;
                }

                return !(socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Release()
        {
            this.isConnected = false;
            try
            {
                this.stream?.Dispose();
                this.client?.Dispose();
            }
            catch (Exception)
            {
            }

            this.stream = null;
            this.client = null;
        }

        private NckStatus Execute(Action action)
        {
            NckStatus status = new NckStatus();
            lock (this.SyncRoot)
            {
                try
                {
                    if (!this.TryReconnect())
                    {
                        throw new SocketException((int)SocketError.NotConnected);
                    }

                    action();
                    this.ResetWatchDog();
                }
                catch (Exception ex)
                {
                    NckTrace.WriteException<Exception>(NckTraceLevel.Warning, ex);
                    if (ex is SocketException socketException)
                    {
                        status.SetCode(NckStatusCode.SocketError);
                        status.SetSocketCode((int)socketException.SocketErrorCode);
                        this.Disconnect();
                    }
                    else if (ex is IOException)
                    {
                        SocketException inner = ex.InnerException as SocketException;
                        status.SetCode(inner != null && inner.SocketErrorCode == SocketError.TimedOut ? NckStatusCode.Timeout : NckStatusCode.SocketError);
                        status.SetSocketCode(inner != null ? (int)inner.SocketErrorCode : 0);
                        this.Disconnect();
                    }
                    else if (ex is TimeoutException)
                    {
                        status.SetCode(NckStatusCode.Timeout);
                    }
                    else if (ex is NckException nckException)
                    {
                        status.SetCode(nckException.Code);
                        status.SetType(nckException.Type);
                    }
                    else if (ex is NotSupportedException)
                    {
                        status.SetCode(NckStatusCode.OperationFailed);
                    }
                    else
                    {
                        status.SetCode(NckStatusCode.General);
                    }

                    status.SetInnerException(ex is NckException stated ? stated.InnerException : ex);
                }
            }

            return status;
        }

        private void Disconnect()
        {
            bool wasConnected = this.isConnected;
            this.Release();
            if (wasConnected)
            {
                this.OnDisconnected(EventArgs.Empty);
            }
        }

        private IEnumerable<NckDataNode[]> Batch(NckDataNode[] nodes, Func<NckDataNode, int> requestSize, Func<NckDataNode, int> responseSize)
        {
            Guard.NotNull(nodes, nameof(nodes));
            List<NckDataNode> batch = new List<NckDataNode>();
            int request = 14;
            int response = 14;
            foreach (NckDataNode node in nodes)
            {
                int nodeRequest = requestSize(node);
                int nodeResponse = responseSize(node);
                if (batch.Count != 0 && (batch.Count == 255 || request + nodeRequest > this.pduSize || response + nodeResponse > this.pduSize))
                {
                    yield return batch.ToArray();
                    batch.Clear();
                    request = 14;
                    response = 14;
                }

                batch.Add(node);
                request += nodeRequest;
                response += nodeResponse;
            }

            if (batch.Count != 0)
            {
                yield return batch.ToArray();
            }
        }

        private static void WriteItem(List<byte> buffer, NckType type)
        {
            NckAddress address = type.Address;
            if (address == null)
            {
                throw new NckException(NckStatusCode.BadRequest, 0, null, type);
            }

            NckRange range = address.Range;
            int count = range.Count < 1 ? 1 : range.Count;
            int line = range.Line < 0 ? 1 : range.Line;
            int column = range.Column < 0 ? 0 : range.Column;

            buffer.Add(0x12);
            buffer.Add(0x08);
            buffer.Add(NckSyntax);
            buffer.Add((byte)((address.Module.Area.Identifier << 5) | (range.Unit & 0x1F)));
            buffer.Add((byte)(column >> 8));
            buffer.Add((byte)column);
            buffer.Add((byte)(line >> 8));
            buffer.Add((byte)line);
            buffer.Add((byte)address.Module.Type);
            buffer.Add((byte)count);
        }

        private void ReadBatch(NckDataNode[] nodes)
        {
            List<byte> parameter = new List<byte> { ReadVariable, (byte)nodes.Length };
            foreach (NckDataNode node in nodes)
            {
                WriteItem(parameter, node.Type);
            }

            byte[] data = this.Exchange(parameter.ToArray(), Array.Empty<byte>(), ReadVariable);
            int offset = 0;
            for (int i = 0; i < nodes.Length; i++)
            {
                NckDataNode node = nodes[i];
                if (offset + 4 > data.Length)
                {
                    SetNodeStatus(node, NckStatusCode.NoData);
                    continue;
                }

                byte returnCode = data[offset];
                byte transportSize = data[offset + 1];
                int length = (data[offset + 2] << 8) | data[offset + 3];
                if (transportSize == 0x03 || transportSize == 0x04 || transportSize == 0x05)
                {
                    length = (length + 7) / 8;
                }

                offset += 4;
                if (returnCode != ItemSuccess)
                {
                    SetNodeStatus(node, FromReturnCode(returnCode));
                    continue;
                }

                length = Math.Min(length, data.Length - offset);
                byte[] value = new byte[length];
                Array.Copy(data, offset, value, 0, length);
                offset += length;
                if ((length & 1) == 1 && i < nodes.Length - 1)
                {
                    offset++;
                }

                node.Value = node.Type.GetValue(value);
                SetNodeStatus(node, NckStatusCode.NoError);
            }
        }

        private void WriteBatch(NckDataNode[] nodes)
        {
            List<byte> parameter = new List<byte> { WriteVariable, (byte)nodes.Length };
            List<byte> payload = new List<byte>();
            for (int i = 0; i < nodes.Length; i++)
            {
                NckDataNode node = nodes[i];
                WriteItem(parameter, node.Type);

                byte[] value = node.Type.GetData(node.Value) ?? Array.Empty<byte>();
                payload.Add(0x00);
                payload.Add(0x09);
                payload.Add((byte)(value.Length >> 8));
                payload.Add((byte)value.Length);
                payload.AddRange(value);
                if ((value.Length & 1) == 1 && i < nodes.Length - 1)
                {
                    payload.Add(0x00);
                }
            }

            byte[] data = this.Exchange(parameter.ToArray(), payload.ToArray(), WriteVariable);
            for (int i = 0; i < nodes.Length; i++)
            {
                byte returnCode = i < data.Length ? data[i] : (byte)0x0A;
                SetNodeStatus(nodes[i], returnCode == ItemSuccess ? NckStatusCode.NoError : FromReturnCode(returnCode));
            }
        }

        /// <summary>
        /// States the first node the device refused as the outcome of the whole operation, so
        /// that the connection's status carries it.
        /// </summary>
        private static void ThrowFirstNodeError(NckDataNode[] nodes)
        {
            foreach (NckDataNode node in nodes)
            {
                NckStatusCode code = node.Status.ResolveCode();
                if (code != NckStatusCode.NoError)
                {
                    throw new NckException(code, 0, null, node.Type);
                }
            }
        }

        private static void SetNodeStatus(NckDataNode node, NckStatusCode code)
        {
            node.Status.SetCode(code);
            node.Status.SetType(code == NckStatusCode.NoError ? null : node.Type);
        }

        private static NckStatusCode FromReturnCode(byte returnCode)
        {
            switch (returnCode)
            {
                case ItemSuccess:
                    return NckStatusCode.NoError;
                case 0x01:
                    return NckStatusCode.HardwareFault;
                case 0x03:
                    return NckStatusCode.AccessDenied;
                case 0x05:
                    return NckStatusCode.AddressOutOfRange;
                case 0x06:
                    return NckStatusCode.DataTypeNotSupported;
                case 0x07:
                    return NckStatusCode.DataTypeInconsistent;
                case 0x0A:
                    return NckStatusCode.NoData;
                default:
                    return (NckStatusCode)returnCode;
            }
        }

        /// <summary>
        /// Sends a job with the parameter and data given and returns the data of its ack-data
        /// reply; an error class in the reply header throws an <see cref="NckException"/>.
        /// </summary>
        private byte[] Exchange(byte[] parameter, byte[] data, byte function)
        {
            return this.Exchange(parameter, data, function, out _);
        }

        /// <summary>
        /// Sends a job as <see cref="Exchange(byte[], byte[], byte)"/> does and returns the
        /// parameter of the reply as well.
        /// </summary>
        private byte[] Exchange(byte[] parameter, byte[] data, byte function, out byte[] replyParameter)
        {
            ushort reference = unchecked(++this.pduReference);
            List<byte> pdu = new List<byte>
            {
                ProtocolId, JobType, 0x00, 0x00,
                (byte)(reference >> 8), (byte)reference,
                (byte)(parameter.Length >> 8), (byte)parameter.Length,
                (byte)(data.Length >> 8), (byte)data.Length,
            };
            pdu.AddRange(parameter);
            pdu.AddRange(data);
            this.SendData(pdu.ToArray());

            byte[] reply;
            do
            {
                reply = this.ReceiveData();
            }
            while (reply.Length >= 6 && ((reply[4] << 8) | reply[5]) != reference);

            if (reply.Length < 12 || reply[0] != ProtocolId || reply[1] != AckDataType)
            {
                throw new IOException("The device sent a malformed reply.");
            }

            int parameterLength = (reply[6] << 8) | reply[7];
            int dataLength = (reply[8] << 8) | reply[9];
            byte errorClass = reply[10];
            byte errorCode = reply[11];
            if (errorClass != 0)
            {
                NckStatusCode code = Enum.IsDefined(typeof(NckStatusCode), (int)errorClass) ? (NckStatusCode)errorClass : NckStatusCode.OperationFailed;
                throw new NckException(code, 0, new IOException($"The device answered with error 0x{errorClass:x2}{errorCode:x2}."));
            }

            if (parameterLength < 1 || 12 + parameterLength > reply.Length || reply[12] != function)
            {
                throw new IOException("The device answered another function.");
            }

            replyParameter = new byte[parameterLength];
            Array.Copy(reply, 12, replyParameter, 0, parameterLength);

            int dataOffset = 12 + parameterLength;
            dataLength = Math.Min(dataLength, reply.Length - dataOffset);
            byte[] result = new byte[Math.Max(dataLength, 0)];
            Array.Copy(reply, dataOffset, result, 0, result.Length);
            return result;
        }

        private static byte[] FileNameBytes(string fileName)
        {
            byte[] name = Encoding.ASCII.GetBytes(fileName);
            if (name.Length > 255)
            {
                throw new ArgumentException("The file name is longer than 255 characters.", nameof(fileName));
            }

            return name;
        }

        private static List<byte> FileParameter(byte function, byte status, byte[] name)
        {
            List<byte> parameter = new List<byte> { function, status, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, (byte)name.Length };
            parameter.AddRange(name);
            return parameter;
        }

        private static byte[] UploadParameter(byte function, byte[] uploadId)
        {
            return new byte[] { function, 0x00, 0x00, 0x00, uploadId[0], uploadId[1], uploadId[2], uploadId[3] };
        }

        /// <summary>
        /// Starts a PI service (0x28): seven fixed bytes, the parameter block (the arguments, each
        /// with a length byte), and the service name.
        /// </summary>
        private void StartPiService(string service, params string[] arguments)
        {
            List<byte> block = new List<byte>();
            foreach (string argument in arguments)
            {
                byte[] text = Encoding.ASCII.GetBytes(argument ?? string.Empty);
                block.Add((byte)Math.Min(text.Length, 255));
                block.AddRange(text.Take(255));
            }

            byte[] name = Encoding.ASCII.GetBytes(service);
            List<byte> parameter = new List<byte> { PiService, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFD, (byte)(block.Count >> 8), (byte)block.Count };
            parameter.AddRange(block);
            parameter.Add((byte)name.Length);
            parameter.AddRange(name);
            this.Exchange(parameter.ToArray(), Array.Empty<byte>(), PiService);
        }

        private void SetupCommunication()
        {
            byte[] parameter = new byte[]
            {
                SetupCommunicationFunction, 0x00,
                0x00, 0x01,
                0x00, 0x01,
                (byte)(RequestedPduSize >> 8), (byte)(RequestedPduSize & 0xFF),
            };

            ushort reference = unchecked(++this.pduReference);
            List<byte> pdu = new List<byte>
            {
                ProtocolId, JobType, 0x00, 0x00,
                (byte)(reference >> 8), (byte)reference,
                0x00, (byte)parameter.Length,
                0x00, 0x00,
            };
            pdu.AddRange(parameter);
            this.SendData(pdu.ToArray());

            byte[] reply = this.ReceiveData();
            if (reply.Length < 20 || reply[0] != ProtocolId || reply[1] != AckDataType || reply[12] != SetupCommunicationFunction)
            {
                throw new IOException("The device refused the setup communication.");
            }

            if (reply[10] != 0)
            {
                throw new NckException(NckStatusCode.ApplicationError, 0, new IOException($"The device answered the setup communication with error 0x{reply[10]:x2}{reply[11]:x2}."));
            }

            int agreed = (reply[18] << 8) | reply[19];
            this.pduSize = agreed > 0 ? Math.Min(agreed, RequestedPduSize) : 240;
        }

        private void ConnectIso()
        {
            byte[] local = this.LocalTSAP ?? DefaultLocalTsap;
            byte[] remote = this.GetRemoteTsap();

            List<byte> cotp = new List<byte>
            {
                0x00, 0xE0, 0x00, 0x00, 0x00, 0x01, 0x00,
                0xC0, 0x01, 0x0A,
                0xC1, (byte)local.Length,
            };
            cotp.AddRange(local);
            cotp.Add(0xC2);
            cotp.Add((byte)remote.Length);
            cotp.AddRange(remote);
            cotp[0] = (byte)(cotp.Count - 1);

            this.SendTpkt(cotp.ToArray());
            byte[] reply = this.ReceiveTpkt();
            if (reply.Length < 2 || (reply[1] & 0xF0) != 0xD0)
            {
                throw new IOException("The device refused the ISO connection.");
            }
        }

        private void SendData(byte[] pdu)
        {
            byte[] cotp = new byte[3 + pdu.Length];
            cotp[0] = 0x02;
            cotp[1] = 0xF0;
            cotp[2] = 0x80;
            Array.Copy(pdu, 0, cotp, 3, pdu.Length);
            this.SendTpkt(cotp);
        }

        private byte[] ReceiveData()
        {
            using (MemoryStream pdu = new MemoryStream())
            {
                while (true)
                {
                    byte[] cotp = this.ReceiveTpkt();
                    if (cotp.Length < 3 || cotp[1] != 0xF0)
                    {
                        throw new IOException("The device sent an unexpected ISO telegram.");
                    }

                    int headerLength = cotp[0] + 1;
                    pdu.Write(cotp, headerLength, cotp.Length - headerLength);
                    if ((cotp[2] & 0x80) != 0)
                    {
                        return pdu.ToArray();
                    }
                }
            }
        }

        private void SendTpkt(byte[] payload)
        {
            int length = payload.Length + 4;
            byte[] frame = new byte[length];
            frame[0] = 0x03;
            frame[1] = 0x00;
            frame[2] = (byte)(length >> 8);
            frame[3] = (byte)length;
            Array.Copy(payload, 0, frame, 4, payload.Length);
            this.stream.Write(frame, 0, frame.Length);
        }

        private byte[] ReceiveTpkt()
        {
            byte[] header = this.ReadExactly(4);
            if (header[0] != 0x03)
            {
                throw new IOException("The device sent no TPKT.");
            }

            int length = (header[2] << 8) | header[3];
            if (length < 4)
            {
                throw new IOException("The device sent a TPKT too short.");
            }

            return this.ReadExactly(length - 4);
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = this.stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }

                read += n;
            }

            return buffer;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this.Release();
            }
        }
    }
}
