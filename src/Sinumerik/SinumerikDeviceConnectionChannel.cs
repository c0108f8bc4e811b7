using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Simatic;
using Simatic.Advanced;

namespace Sinumerik.Advanced
{
    /// <summary>
    /// Represents the channel of a <see cref="SinumerikDeviceConnection"/> to the NCK: one S7
    /// session (<see cref="IPS7"/>: ISO-on-TCP, port 102, with the endpoint's TSAPs, and the S7
    /// setup communication) that carries NCK variable reads and writes (S7 read/write variable,
    /// NCK item syntax 0x82), file download and upload (S7 functions 0x1A-0x1F) and the NC
    /// trace (PI service 0x28).
    /// </summary>
    /// <remarks>
    /// Operations never throw: they return an <see cref="NckStatus"/> that states the outcome,
    /// and set the status of each node they served.
    /// </remarks>
    internal sealed class SinumerikDeviceConnectionChannel : NckDeviceConnectionChannel
    {
        /// <summary>The ISO-on-TCP port.</summary>
        public const int IsoTcpPort = 102;

        /// <summary>The S7 connection model of the session: PG (local TSAP 0x0100 unless the endpoint states one).</summary>
        private const uint PgModel = 1;

        private const byte ReadVariable = 0x04;
        private const byte WriteVariable = 0x05;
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
        private readonly NckTypeCollection definitions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPS7 session;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isOpened;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool keepConnected;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinumerikDeviceConnectionChannel"/> class.
        /// </summary>
        /// <param name="connection">The connection the channel serves.</param>
        public SinumerikDeviceConnectionChannel(SinumerikDeviceConnection connection)
            : base(connection)
        {
            this.nckMpiAddress = (this.EndPoint as IPDeviceEndpoint)?.NckMpiAddress ?? IPDeviceEndpoint.DefaultNckMpiAddess;
            this.definitions = connection.Device.Types;
        }

        /// <inheritdoc />
        public override bool IsConnected => this.session != null && this.session.GetConnectStatus() == 1;

        /// <summary>Gets the PDU size agreed with the device.</summary>
        public int PduSize => this.session?.GetPduSize() ?? 240;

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
        internal NckStatus Read(NckDataNode node)
        {
            return this.Read(new NckDataNode[] { node });
        }

        /// <summary>
        /// Reads the values of the nodes, in as few requests as the PDU size allows.
        /// </summary>
        internal NckStatus Read(NckDataNode[] nodes)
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
        internal NckStatus Write(NckDataNode node)
        {
            return this.Write(new NckDataNode[] { node });
        }

        /// <summary>
        /// Writes the values of the nodes, in as few requests as the PDU size allows.
        /// </summary>
        internal NckStatus Write(NckDataNode[] nodes)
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
        internal NckStatus StartTrace(NckTraceSetup traceSetup)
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
        internal NckStatus DownloadFile(string fileName, byte[] data)
        {
            return this.Execute(() =>
            {
                Guard.NotNullOrEmpty(fileName, nameof(fileName));
                byte[] content = data ?? Array.Empty<byte>();

                byte[] request = FileParameter(RequestDownload, 0x00, fileName).Concat(BigEndianCodec.GetBytes(content.Length)).ToArray();
                this.Exchange(request, Array.Empty<byte>(), RequestDownload);

                byte[] moreParameter = FileParameter(DownloadBlock, 0x01, fileName);
                byte[] lastParameter = FileParameter(DownloadBlock, 0x00, fileName);
                int chunk = Math.Max(this.PduSize - 12 - moreParameter.Length - 4, 16);
                int offset = 0;
                do
                {
                    int length = Math.Min(chunk, content.Length - offset);
                    bool last = offset + length >= content.Length;
                    List<byte> block = new List<byte> { (byte)(length >> 8), (byte)length, 0x00, 0xFB };
                    block.AddRange(new ArraySegment<byte>(content, offset, length));
                    this.Exchange(last ? lastParameter : moreParameter, block.ToArray(), DownloadBlock);
                    offset += length;
                }
                while (offset < content.Length);

                this.Exchange(FileParameter(DownloadEnded, 0x00, fileName), Array.Empty<byte>(), DownloadEnded);
            });
        }

        /// <summary>
        /// Uploads a file from the device: start upload (0x1D) with the file name, upload (0x1E)
        /// until the device states the last block, end upload (0x1F).
        /// </summary>
        internal NckStatus UploadFile(string fileName, out byte[] data)
        {
            byte[] result = Array.Empty<byte>();
            NckStatus status = this.Execute(() =>
            {
                Guard.NotNullOrEmpty(fileName, nameof(fileName));
                this.Exchange(FileParameter(StartUpload, 0x00, fileName), Array.Empty<byte>(), StartUpload, out byte[] started);
                if (started.Length < 8)
                {
                    throw new IOException("The device sent no upload identifier.");
                }

                TripleValueRecord upload = new TripleValueRecord();
                upload.IntValue(BigEndianCodec.ReadInt32(started, 4));
                AltTripleValueRecord endUpload = new AltTripleValueRecord();
                endUpload.IntValue(upload.IntValue());
                using (MemoryStream content = new MemoryStream())
                {
                    bool more;
                    do
                    {
                        byte[] block = this.Exchange(TelegramWriter.GetBytes(upload), Array.Empty<byte>(), Upload, out byte[] parameter);
                        more = parameter.Length > 1 && parameter[1] == 0x01;
                        if (block.Length >= 4)
                        {
                            int length = Math.Min(BigEndianCodec.ReadUInt16(block, 0), block.Length - 4);
                            content.Write(block, 4, length);
                        }
                    }
                    while (more);

                    this.Exchange(TelegramWriter.GetBytes(endUpload), Array.Empty<byte>(), EndUpload);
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
        /// Opens the S7 session: the ISO connection with the TSAPs, and the S7 setup communication.
        /// </summary>
        private void Link()
        {
            this.Release();
            IPS7 s7 = new IPS7();
            uint connectTimeout = (uint)(this.ConnectTimeout > 0 ? this.ConnectTimeout : NckDeviceConnection.DefaultTimeout);
            uint receiveTimeout = (uint)(this.ReceiveTimeout > 0 ? this.ReceiveTimeout : NckDeviceConnection.DefaultTimeout);
            uint transmitTimeout = (uint)(this.TransmitTimeout > 0 ? this.TransmitTimeout : NckDeviceConnection.DefaultTimeout);
            int result = s7.OpenEx(this.Address, 0, 0, 0, 0, PgModel, receiveTimeout, transmitTimeout, connectTimeout, this.LocalTSAP, this.GetRemoteTsap(), IsoTcpPort);
            if (result == 0)
            {
                result = s7.Connect();
            }

            if (result != 0)
            {
                s7.Close();
                ThrowFor(s7, result);
            }

            this.session = s7;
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
            bool wasConnected = this.IsConnected;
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
                if (this.session != null && !this.IsConnected)
                {
                    this.Release();
                    dropped = true;
                }

                if (this.session == null && this.keepConnected && this.isOpened)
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

            // Nor are they raised on the watchdog's pulse: closing holds the connection's state lock
            // while it waits for the pulse to end.
            if (dropped || relinked)
            {
                Task.Run(() =>
                {
                    if (dropped)
                    {
                        this.OnDisconnected(EventArgs.Empty);
                    }

                    if (relinked)
                    {
                        this.OnConnected(EventArgs.Empty);
                    }
                });
            }

            return Task.CompletedTask;
        }

        private void Release()
        {
            this.session?.Close();
            this.session = null;
        }

        private NckStatus Execute(Action action)
        {
            NckStatus status = new NckStatus();
            bool dropped = false;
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
                        dropped = this.Disconnect();
                    }
                    else if (ex is IOException)
                    {
                        SocketException inner = ex.InnerException as SocketException;
                        status.SetCode(inner != null && inner.SocketErrorCode == SocketError.TimedOut ? NckStatusCode.Timeout : NckStatusCode.SocketError);
                        status.SetSocketCode(inner != null ? (int)inner.SocketErrorCode : 0);
                        dropped = this.Disconnect();
                    }
                    else if (ex is TimeoutException)
                    {
                        status.SetCode(NckStatusCode.Timeout);
                        dropped = this.Disconnect();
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

            // Raised outside the channel lock: its handlers take the connection's state lock,
            // which a closing thread holds while it waits for this lock.
            if (dropped)
            {
                this.OnDisconnected(EventArgs.Empty);
            }

            return status;
        }

        private bool Disconnect()
        {
            bool wasConnected = this.session != null;
            this.Release();
            return wasConnected;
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
                if (batch.Count != 0 && (batch.Count == 255 || request + nodeRequest > this.PduSize || response + nodeResponse > this.PduSize))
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

        /// <summary>
        /// Gets the NCK variable item (syntax 0x82) of a type: area and unit, column, line, module, count.
        /// </summary>
        private Header ItemOf(NckType type)
        {
            NckAddress address = type.Address;
            if (address == null)
            {
                throw new NckException(NckStatusCode.BadRequest, 0, null, type);
            }

            if (type.Identity is NckVariableName name)
            {
                // A variable named alone lies where the device's definitions put the name; a name
                // they do not hold names no object of the device.
                if (this.definitions == null || !this.definitions.TryGet(name, out NckType defined) || defined.Address == null)
                {
                    throw new NckException(NckStatusCode.NoData, 0, null, type);
                }

                address = defined.Address;
            }

            NckRange range = address.Range;
            int count = range.Count >= 1 ? range.Count : type.IsArray ? Math.Max(type.Length, 1) : 1;
            int line = range.Line < 0 ? 1 : range.Line;
            int column = range.Column >= 0 ? range.Column : this.DefinedColumn(address);

            Header item = new Header();
            item.Protocol(0x12);
            item.Function(DataFormat.Extended);
            item.Kind((byte)address.Module.Area.Identifier);
            item.Index((byte)range.Unit);
            item.Offset((ushort)column);
            item.Length((ushort)line);
            item.Sequence((byte)address.Module.Type);
            item.Checksum((byte)count);
            return item;
        }

        /// <summary>
        /// Gets the column of a variable address that states none (<c>/Channel/Parameter/R[u1,3]</c>):
        /// the column its name is defined at in the device's variable definitions, otherwise 0.
        /// </summary>
        private int DefinedColumn(NckAddress address)
        {
            if (address is NckVariableAddress variable && this.definitions != null && this.definitions.TryGet(variable, out NckType defined))
            {
                return Math.Max(defined.Address?.Range.Column ?? 0, 0);
            }

            return 0;
        }

        private void ReadBatch(NckDataNode[] nodes)
        {
            ItemListRecord parameter = new ItemListRecord();
            foreach (NckDataNode node in nodes)
            {
                parameter.Items().Add(this.ItemOf(node.Type));
            }

            byte[] data = this.Exchange(TelegramWriter.GetBytes(parameter), Array.Empty<byte>(), ReadVariable);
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
                int length = BigEndianCodec.ReadUInt16(data, offset + 2);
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

                if (node.Type.TypeCode != NckTypeCode.String && node.Type.TypeCode != NckTypeCode.Char && length != node.Type.Size)
                {
                    // The device holds the variable in another type than the one asked for (characters
                    // and strings take one byte a character, whatever their type's size states).
                    SetNodeStatus(node, NckStatusCode.DataTypeInconsistent);
                    continue;
                }

                node.Value = node.Type.GetValue(value);
                SetNodeStatus(node, NckStatusCode.NoError);
            }
        }

        private void WriteBatch(NckDataNode[] nodes)
        {
            ItemListRecord parameter = new ItemListRecord();
            parameter.SetValue((RecordKind)WriteVariable);
            List<byte> payload = new List<byte>();
            for (int i = 0; i < nodes.Length; i++)
            {
                NckDataNode node = nodes[i];
                parameter.Items().Add(this.ItemOf(node.Type));

                byte[] value = node.Type.GetData(node.Value) ?? Array.Empty<byte>();
                payload.Add(0x00);
                payload.Add(0x09);
                payload.AddRange(BigEndianCodec.GetBytes((ushort)value.Length));
                payload.AddRange(value);
                if ((value.Length & 1) == 1 && i < nodes.Length - 1)
                {
                    payload.Add(0x00);
                }
            }

            byte[] data = this.Exchange(TelegramWriter.GetBytes(parameter), payload.ToArray(), WriteVariable);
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
            IPS7 s7 = this.session ?? throw new SocketException((int)SocketError.NotConnected);
            int result = s7.Exchange(MessageKind.Request, parameter, data, out S7Reply reply);
            if (result != 0)
            {
                ThrowFor(s7, result);
            }

            if (reply.ErrorClass != ErrorClass.None)
            {
                int errorClass = (int)reply.ErrorClass;
                NckStatusCode code = Enum.IsDefined(typeof(NckStatusCode), errorClass) ? (NckStatusCode)errorClass : NckStatusCode.OperationFailed;
                throw new NckException(code, 0, new IOException($"The device answered with error 0x{errorClass:x2}{(int)reply.ErrorCode:x2}."));
            }

            if (reply.Parameter.Length < 1 || reply.Parameter[0] != function)
            {
                throw new IOException("The device answered another function.");
            }

            replyParameter = reply.Parameter;
            return reply.Data;
        }

        /// <summary>
        /// Throws the exception that a failed result of the S7 session stands for.
        /// </summary>
        private static void ThrowFor(IPS7 s7, int result)
        {
            switch ((PlcStatusCode)result)
            {
                case PlcStatusCode.SocketError:
                    throw new SocketException(s7.GetSockErr() != 0 ? s7.GetSockErr() : (int)SocketError.ConnectionReset);
                case PlcStatusCode.ReferenceNotOpen:
                    throw new SocketException((int)SocketError.NotConnected);
                case PlcStatusCode.Timeout:
                    throw new TimeoutException();
                default:
                    throw new NckException(NckStatusCode.General, 0, new IOException($"The S7 session ended with {(PlcStatusCode)result}."));
            }
        }

        /// <summary>
        /// Gets the parameter of a file function: function, status, reserved word, upload
        /// identifier 0, and the file name with its length byte.
        /// </summary>
        private static byte[] FileParameter(byte function, byte status, string fileName)
        {
            RecordPacket parameter = new RecordPacket();
            parameter.SetValue((RecordKind)function);
            parameter.SetMode(status);
            parameter.SetLabel(fileName);
            return TelegramWriter.GetBytes(parameter);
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
