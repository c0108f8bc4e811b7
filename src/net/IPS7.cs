using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Simatic.Advanced;

namespace Simatic
{
    /// <summary>
    /// The driver of one connection to a SIMATIC S7 PLC over ISO-on-TCP (RFC 1006, port 102): ISO connect with
    /// the TSAPs, S7 setup communication (0xF0), read variable (0x04) and write variable (0x05) with ANY items
    /// (syntax 0x10), and userdata telegrams for identification (system status lists), the clock and block information.
    /// The integer results are <see cref="PlcStatusCode" /> values: 0 on success, a negative code otherwise.
    /// </summary>
    [CLSCompliant(false)]
    public class IPS7 : IDisposable
    {
        /// <summary>The PDU size asked for in the setup communication.</summary>
        private const int RequestedPduSize = 960;

        /// <summary>The largest number of bytes one item may have.</summary>
        private const int MaxItemBytes = 65535;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object syncRoot = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int port = 102;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] localTsap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] remoteTsap;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int receiveTimeout = -1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int connectTimeout = -1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool opened;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool keepAlive;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TcpConnector connector;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int pduSize = 240;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ushort lastReference;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int socketError;

        /// <summary>
        /// Initializes a new instance of the <see cref="IPS7" /> class (not open, not connected).
        /// </summary>
        public IPS7()
        {
        }

        #region Connection

        /// <summary>
        /// Opens the connection reference: keeps the address, rack and slot, the connection model, the timeouts
        /// (milliseconds, 0: none), the TSAPs (<see langword="null" />: derived from model, rack and slot) and the port.
        /// Nothing is sent before <see cref="Connect" />.
        /// </summary>
        /// <param name="Address">The host name or IP address of the PLC.</param>
        /// <param name="Rack">The rack of the CPU.</param>
        /// <param name="Slot">The slot of the CPU.</param>
        /// <param name="Reserved1">Reserved, 0.</param>
        /// <param name="Reserved2">Reserved, 0.</param>
        /// <param name="Model">The connection model: 0 OP, 1 PG, 2 S7-200, 3 S7-1500, 4 other (S7 basic).</param>
        /// <param name="RecvTimeout">The time to wait for a reply.</param>
        /// <param name="SendTimeout">The time a send may take.</param>
        /// <param name="ConnectTimeout">The time the connect may take.</param>
        /// <param name="LocalTSAP">The local (calling) TSAP.</param>
        /// <param name="RemoteTSAP">The remote (called) TSAP.</param>
        /// <param name="Port">The TCP port, 0 for 102.</param>
        public int OpenEx(string Address, uint Rack, uint Slot, uint Reserved1, uint Reserved2, uint Model,
            uint RecvTimeout, uint SendTimeout, uint ConnectTimeout, byte[] LocalTSAP, byte[] RemoteTSAP, ushort Port)
        {
            lock (this.syncRoot)
            {
                if (this.connector != null)
                {
                    return (int)PlcStatusCode.AlreadyOpened;
                }
                if (string.IsNullOrWhiteSpace(Address) || Rack > 7 || Slot > 31)
                {
                    return (int)PlcStatusCode.CpuNotFound;
                }
                byte connectionType = Model == 1 ? (byte)1 : Model == 4 ? (byte)3 : (byte)2;
                this.address = Address.Trim();
                this.port = Port == 0 ? 102 : Port;
                this.localTsap = LocalTSAP != null && LocalTSAP.Length > 0
                    ? (byte[])LocalTSAP.Clone()
                    : Model == 2 ? new byte[] { 0x4D, 0x57 } : new byte[] { 0x01, 0x00 };
                this.remoteTsap = RemoteTSAP != null && RemoteTSAP.Length > 0
                    ? (byte[])RemoteTSAP.Clone()
                    : Model == 2 ? new byte[] { 0x4D, 0x57 } : new byte[] { connectionType, (byte)(Rack * 0x20 + Slot) };
                int timeout = (int)Math.Max(RecvTimeout, SendTimeout);
                this.receiveTimeout = timeout == 0 ? -1 : timeout;
                this.connectTimeout = ConnectTimeout == 0 ? -1 : (int)ConnectTimeout;
                this.opened = true;
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Sets TCP keep-alive for the connection (applied when connecting).
        /// </summary>
        /// <param name="Time">The idle time before the first probe, in milliseconds.</param>
        /// <param name="Interval">The time between probes, in milliseconds.</param>
        public int SetKeepAlive(uint Time, uint Interval)
        {
            lock (this.syncRoot)
            {
                if (!this.opened)
                {
                    return (int)PlcStatusCode.ReferenceNotOpen;
                }
                this.keepAlive = Time > 0 || Interval > 0;
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Connects: TCP connect, ISO connect with the TSAPs, S7 setup communication (PDU size).
        /// </summary>
        public int Connect()
        {
            lock (this.syncRoot)
            {
                if (!this.opened)
                {
                    return (int)PlcStatusCode.ReferenceNotOpen;
                }
                if (this.connector != null && this.connector.IsOpen())
                {
                    return (int)PlcStatusCode.NoError;
                }
                this.socketError = 0;
                TcpConnector tcp = IPAddress.TryParse(this.address, out IPAddress ip)
                    ? new TcpConnector(ip, this.port, this.localTsap, this.remoteTsap)
                    : new TcpConnector(this.address, this.port, this.localTsap, this.remoteTsap);
                tcp.SetRunning(false);
                tcp.SetSocketOptions(this.keepAlive ? SocketOptions.NoDelay | SocketOptions.KeepAlive : SocketOptions.NoDelay);
                tcp.SetTimeout(this.connectTimeout);
                try
                {
                    tcp.OpenAsync(CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    tcp.Dispose();
                    return this.ToStatus(ex);
                }
                tcp.SetTimeout(this.receiveTimeout);
                this.connector = tcp;

                WordTripleMessage setup = new WordTripleMessage();
                setup.FirstValue(1);
                setup.SecondValue(1);
                setup.ThirdValue(RequestedPduSize);
                int result = this.Exchange(MessageKind.Request, TelegramWriter.GetBytes(setup), Array.Empty<byte>(), out S7Reply reply);
                if (result == 0)
                {
                    result = reply.Status;
                }
                if (result == 0 && (reply.Parameter.Length < 8 || reply.Parameter[0] != 0xF0))
                {
                    result = (int)PlcStatusCode.CpuNotFound;
                }
                if (result != 0)
                {
                    this.Drop();
                    return result;
                }
                int negotiated = BinaryPrimitives.ReadUInt16BigEndian(reply.Parameter.AsSpan(6));
                this.pduSize = Math.Max(64, Math.Min(negotiated, RequestedPduSize));
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Closes the connection and the connection reference.
        /// </summary>
        public int Close()
        {
            lock (this.syncRoot)
            {
                this.Drop();
                this.opened = false;
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Gets the connection state: 1 connected, 0 not connected.
        /// </summary>
        public int GetConnectStatus()
        {
            lock (this.syncRoot)
            {
                return this.connector != null && this.connector.IsOpen() ? 1 : 0;
            }
        }

        /// <summary>
        /// Gets the socket error (<see cref="SocketError" /> value) of the last operation that ended with <see cref="PlcStatusCode.SocketError" />.
        /// </summary>
        public int GetSockErr()
        {
            return this.socketError;
        }

        /// <summary>
        /// Gets the PDU size agreed with the PLC.
        /// </summary>
        public int GetPduSize()
        {
            return this.pduSize;
        }

        /// <summary>
        /// Closes the connection.
        /// </summary>
        public void Dispose()
        {
            this.Close();
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Read

        /// <summary>Reads bytes.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, byte[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 1, (b, o) => b[o]);
        }

        /// <summary>Reads words (or timers/counters).</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, ushort[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 2, (b, o) => BinaryPrimitives.ReadUInt16BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a word (or a timer/counter).</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, ref ushort Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 2, (b, o) => BinaryPrimitives.ReadUInt16BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads 16-bit integers.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, short[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 2, (b, o) => BinaryPrimitives.ReadInt16BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a 16-bit integer.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, ref short Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 2, (b, o) => BinaryPrimitives.ReadInt16BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads 32-bit integers.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, int[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o) => BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a 32-bit integer.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, ref int Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 4, (b, o) => BinaryPrimitives.ReadInt32BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads double words.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, uint[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o) => BinaryPrimitives.ReadUInt32BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a double word.</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, ref uint Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 4, (b, o) => BinaryPrimitives.ReadUInt32BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads REAL values (4 bytes each).</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Cnt, double[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o) => (double)BinaryPrimitives.ReadSingleBigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a REAL value (4 bytes).</summary>
        public int Rd(char DataArea, uint DBNr, uint Start, ref double Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 4, (b, o) => (double)BinaryPrimitives.ReadSingleBigEndian(b.AsSpan(o)));
        }

        /// <summary>
        /// Reads an S7 STRING of <paramref name="Len" /> characters at most (maximum length byte, actual length byte, characters).
        /// </summary>
        public int Rd(char DataArea, uint DBNr, uint Start, uint Len, ref string Buf)
        {
            byte[] raw = new byte[Len + 2];
            int result = this.ReadBytes(DataArea, (int)DBNr, (int)Start, raw);
            if (result != 0)
            {
                return result;
            }
            int length = Math.Min(raw[1], Math.Min(raw[0] == 0 ? (int)Len : raw[0], (int)Len));
            Buf = Encoding.Latin1.GetString(raw, 2, length);
            return (int)PlcStatusCode.NoError;
        }

        /// <summary>Reads 64-bit integers.</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, uint Cnt, long[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o) => BinaryPrimitives.ReadInt64BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads a 64-bit integer.</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, ref long Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 8, (b, o) => BinaryPrimitives.ReadInt64BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads unsigned 64-bit integers.</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, uint Cnt, ulong[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o) => BinaryPrimitives.ReadUInt64BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads an unsigned 64-bit integer.</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, ref ulong Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 8, (b, o) => BinaryPrimitives.ReadUInt64BigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads LREAL values (8 bytes each).</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, uint Cnt, double[] Buf)
        {
            return this.ReadValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o) => BinaryPrimitives.ReadDoubleBigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads an LREAL value (8 bytes).</summary>
        public int RdL(char DataArea, uint DBNr, uint Start, ref double Buf)
        {
            return this.ReadValue(DataArea, DBNr, Start, ref Buf, 8, (b, o) => BinaryPrimitives.ReadDoubleBigEndian(b.AsSpan(o)));
        }

        /// <summary>Reads one bit (0 or 1).</summary>
        public int RdBit(char DataArea, uint DBNr, uint Start, uint Bit, ref byte Buf)
        {
            if (Bit > 7)
            {
                return (int)PlcStatusCode.RangeError;
            }
            lock (this.syncRoot)
            {
                S7Item item = S7Item.Create(DataArea, (int)DBNr, (int)Start, (int)Bit, 1, true);
                if (item == null)
                {
                    return (int)PlcStatusCode.BadDataType;
                }
                int result = this.ReadItems(new List<S7Item> { item });
                if (result != 0)
                {
                    return result;
                }
                if (item.Result == 0)
                {
                    Buf = (byte)(item.Data.Length > 0 && (item.Data[0] & 1) != 0 ? 1 : 0);
                }
                return item.Result;
            }
        }

        /// <summary>
        /// Reads the variables of <paramref name="Items" /> (the first <paramref name="Cnt" />) with as few requests as
        /// the PDU size allows. Each item gets its data and result. Returns the number of items, or an error code when
        /// the PLC could not be asked.
        /// </summary>
        public int RdMultiBuffered(IPS7RdMulti[] Items, uint Cnt)
        {
            if (Items == null || Cnt > Items.Length)
            {
                return (int)PlcStatusCode.BadDataCount;
            }
            lock (this.syncRoot)
            {
                var pending = new List<(IPS7RdMulti Multi, S7Item Item)>();
                for (int i = 0; i < Cnt; i++)
                {
                    IPS7RdMulti multi = Items[i];
                    if (multi == null)
                    {
                        continue;
                    }
                    ref IPS7_RQ_MULTI rq = ref multi.request;
                    rq.Result = -1;
                    S7Item item = CreateItem(ref rq);
                    if (item == null)
                    {
                        rq.Result = rq.Cnt <= 0 ? (int)PlcStatusCode.BadDataCount : (int)PlcStatusCode.BadDataType;
                        continue;
                    }
                    pending.Add((multi, item));
                }
                List<S7Item> items = pending.ConvertAll(entry => entry.Item);
                int result = this.ReadItems(items);
                if (result != 0)
                {
                    foreach (var entry in pending)
                    {
                        entry.Multi.request.Result = result;
                    }
                    return result;
                }
                foreach (var entry in pending)
                {
                    ref IPS7_RQ_MULTI rq = ref entry.Multi.request;
                    rq.Result = entry.Item.Result;
                    if (rq.Result == 0)
                    {
                        rq.DataBuf = ToPc(entry.Item.Data, ref rq);
                        if (rq.DataBuf.Length == 0)
                        {
                            rq.DataBuf = new byte[1];
                        }
                    }
                }
                return (int)Cnt;
            }
        }

        #endregion

        #region Write

        /// <summary>Writes bytes.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, byte[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 1, (b, o, v) => b[o] = v);
        }

        /// <summary>Writes a byte.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, byte Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes words (or timers/counters).</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, ushort[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 2, (b, o, v) => BinaryPrimitives.WriteUInt16BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes a word (or a timer/counter).</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, ushort Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes 16-bit integers.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, short[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 2, (b, o, v) => BinaryPrimitives.WriteInt16BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes a 16-bit integer.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, short Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes 32-bit integers.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, int[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o, v) => BinaryPrimitives.WriteInt32BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes a 32-bit integer.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, int Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes double words.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, uint[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o, v) => BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes a double word.</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes REAL values (4 bytes each).</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, uint Cnt, double[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 4, (b, o, v) => BinaryPrimitives.WriteSingleBigEndian(b.AsSpan(o), (float)v));
        }

        /// <summary>Writes a REAL value (4 bytes).</summary>
        public int Wr(char DataArea, uint DBNr, uint Start, double Buf)
        {
            return this.Wr(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>
        /// Writes an S7 STRING: keeps the maximum length the PLC holds (or takes the text length when it is 0),
        /// writes the actual length and the characters.
        /// </summary>
        public int Wr(char DataArea, uint DBNr, uint Start, string Buf)
        {
            Buf ??= string.Empty;
            byte[] head = new byte[2];
            int result = this.ReadBytes(DataArea, (int)DBNr, (int)Start, head);
            if (result != 0)
            {
                return result;
            }
            int max = head[0] == 0 ? Math.Min(254, Buf.Length) : head[0];
            byte[] text = Encoding.Latin1.GetBytes(Buf.Length > max ? Buf.Substring(0, max) : Buf);
            byte[] raw = new byte[text.Length + 2];
            raw[0] = (byte)max;
            raw[1] = (byte)text.Length;
            text.CopyTo(raw, 2);
            return this.WriteBytes(DataArea, (int)DBNr, (int)Start, raw);
        }

        /// <summary>Writes 64-bit integers.</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, uint Cnt, long[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o, v) => BinaryPrimitives.WriteInt64BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes a 64-bit integer.</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, long Buf)
        {
            return this.WrL(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes unsigned 64-bit integers.</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, uint Cnt, ulong[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o, v) => BinaryPrimitives.WriteUInt64BigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes an unsigned 64-bit integer.</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, ulong Buf)
        {
            return this.WrL(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes LREAL values (8 bytes each).</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, uint Cnt, double[] Buf)
        {
            return this.WriteValues(DataArea, DBNr, Start, Cnt, Buf, 8, (b, o, v) => BinaryPrimitives.WriteDoubleBigEndian(b.AsSpan(o), v));
        }

        /// <summary>Writes an LREAL value (8 bytes).</summary>
        public int WrL(char DataArea, uint DBNr, uint Start, double Buf)
        {
            return this.WrL(DataArea, DBNr, Start, 1, new[] { Buf });
        }

        /// <summary>Writes one bit (0: false, otherwise true).</summary>
        public int WrBit(char DataArea, uint DBNr, uint Start, uint Bit, uint Value)
        {
            if (Bit > 7)
            {
                return (int)PlcStatusCode.RangeError;
            }
            lock (this.syncRoot)
            {
                S7Item item = S7Item.Create(DataArea, (int)DBNr, (int)Start, (int)Bit, 1, true);
                if (item == null)
                {
                    return (int)PlcStatusCode.BadDataType;
                }
                item.Data = new byte[] { (byte)(Value != 0 ? 1 : 0) };
                int result = this.WriteItems(new List<S7Item> { item });
                return result != 0 ? result : item.Result;
            }
        }

        /// <summary>
        /// Writes the variables of <paramref name="Items" /> (the first <paramref name="Cnt" />) with as few requests as
        /// the PDU size allows. Each item gets its result. Returns the number of items, or an error code when the PLC
        /// could not be asked.
        /// </summary>
        public int WrMulti(IPS7WrMulti[] Items, uint Cnt)
        {
            if (Items == null || Cnt > Items.Length)
            {
                return (int)PlcStatusCode.BadDataCount;
            }
            lock (this.syncRoot)
            {
                var pending = new List<(IPS7WrMulti Multi, S7Item Item)>();
                for (int i = 0; i < Cnt; i++)
                {
                    IPS7WrMulti multi = Items[i];
                    if (multi == null)
                    {
                        continue;
                    }
                    ref IPS7_RQ_MULTI rq = ref multi.request;
                    rq.Result = -1;
                    S7Item item = rq.DataType == 0 && rq.Cnt > 1 ? null : CreateItem(ref rq);
                    if (item == null || rq.DataBuf == null || rq.DataBuf.Length < rq.ahw)
                    {
                        rq.Result = item == null
                            ? rq.DataType == 0 && rq.Cnt > 1 ? (int)PlcStatusCode.NoBitArraySupport : (int)PlcStatusCode.BadDataType
                            : (int)PlcStatusCode.PcBufferSize;
                        continue;
                    }
                    item.Data = ToS7(ref rq);
                    pending.Add((multi, item));
                }
                List<S7Item> items = pending.ConvertAll(entry => entry.Item);
                int result = this.WriteItems(items);
                foreach (var entry in pending)
                {
                    entry.Multi.request.Result = result != 0 ? result : entry.Item.Result;
                }
                return result != 0 ? result : (int)Cnt;
            }
        }

        #endregion

        #region Information

        /// <summary>
        /// Gets the length of a data block (its MC7 code size) from the block information, or
        /// <see cref="PlcStatusCode.BlockNotFound" /> (-34) when the block does not exist.
        /// </summary>
        public int GetDBLen(ushort DBNr)
        {
            lock (this.syncRoot)
            {
                byte[] request = Encoding.ASCII.GetBytes("0A" + DBNr.ToString("D5", System.Globalization.CultureInfo.InvariantCulture) + "A");
                int result = this.UserData(AddressKind.Registry, (BodySection)0x03, ResultCode.Success, DataType.OctetString, request, out byte[] data);
                if (result != 0)
                {
                    return result;
                }
                // block info reply: the length of the MC7 code (of a DB: its data) is at offset 40
                if (data.Length < 42)
                {
                    return (int)PlcStatusCode.BlockNotFound;
                }
                return BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(40));
            }
        }

        /// <summary>
        /// Reads the clock of the PLC.
        /// </summary>
        public int GetPLCTime(ref DateTime Time)
        {
            lock (this.syncRoot)
            {
                int result = this.UserData(AddressKind.Time, (BodySection)0x01, ResultCode.ObjectDoesNotExist, DataType.Null, Array.Empty<byte>(), out byte[] data);
                if (result != 0)
                {
                    return result;
                }
                if (data.Length < 10)
                {
                    return (int)PlcStatusCode.NoData;
                }
                try
                {
                    int year = BcdConverter.ToInt32(data[2]);
                    year += data[1] == 0x19 || data[1] == 0x20 ? BcdConverter.ToInt32(data[1]) * 100 : year < 90 ? 2000 : 1900;
                    int millisecond = BcdConverter.ToInt32(data[8]) * 10 + (data[9] >> 4);
                    Time = new DateTime(year, BcdConverter.ToInt32(data[3]), BcdConverter.ToInt32(data[4]), BcdConverter.ToInt32(data[5]), BcdConverter.ToInt32(data[6]), BcdConverter.ToInt32(data[7]), millisecond);
                }
                catch (ArgumentOutOfRangeException)
                {
                    return (int)PlcStatusCode.NoData;
                }
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>Reads the name of the automation system (system status list 0x001C, component identification, record 1).</summary>
        public int GetPLCName(ref string Name)
        {
            return this.ReadComponentText(1, ref Name);
        }

        /// <summary>Reads the name of the module (component identification, index 2).</summary>
        public int GetModuleName(ref string Name)
        {
            return this.ReadComponentText(2, ref Name);
        }

        /// <summary>Reads the plant designation of the module (component identification, index 3).</summary>
        public int GetPlantIdName(ref string Name)
        {
            return this.ReadComponentText(3, ref Name);
        }

        /// <summary>Reads the copyright entry (component identification, index 4).</summary>
        public int GetCopyrightEntry(ref string Name)
        {
            return this.ReadComponentText(4, ref Name);
        }

        /// <summary>Reads the serial number of the module (component identification, index 5).</summary>
        public int GetModuleSNr(ref string Name)
        {
            return this.ReadComponentText(5, ref Name);
        }

        /// <summary>Reads the module type name (component identification, index 7).</summary>
        public int GetModuleTypeName(ref string Name)
        {
            return this.ReadComponentText(7, ref Name);
        }

        /// <summary>Reads the serial number of the memory card (component identification, index 8).</summary>
        public int GetMMCSNr(ref string Name)
        {
            return this.ReadComponentText(8, ref Name);
        }

        /// <summary>Reads the location designation of the module (component identification, index 11).</summary>
        public int GetLocationDesignation(ref string Name)
        {
            return this.ReadComponentText(11, ref Name);
        }

        #endregion

        #region Items and conversion

        /// <summary>
        /// Gets the S7 area code of an area character (D, M, E/I, A/Q, P, T, Z/C), or 0.
        /// </summary>
        internal static byte GetAreaCode(char area)
        {
            switch (char.ToUpperInvariant(area))
            {
                case 'D': return 0x84;
                case 'M': case 'F': return 0x83;
                case 'E': case 'I': return 0x81;
                case 'A': case 'Q': return 0x82;
                case 'P': return 0x80;
                case 'T': return 0x1D;
                case 'Z': case 'C': return 0x1C;
                default: return 0;
            }
        }

        /// <summary>
        /// Gets the size in bytes of one element of an S7 data type of a multi-variable request.
        /// </summary>
        internal static int GetS7Size(int s7DataType)
        {
            switch (s7DataType)
            {
                case 0: case 1: case 9: return 1;
                case 2: case 3: case 7: case 8: return 2;
                case 4: case 5: case 6: return 4;
                case 11: case 12: return 8;
                default: return 0;
            }
        }

        /// <summary>
        /// Builds the read-variable request parameter for the items (function 0x04, item count, ANY items).
        /// </summary>
        internal static byte[] CreateReadParameter(IList<S7Item> items)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                stream.WriteByte(0x04);
                stream.WriteByte((byte)items.Count);
                foreach (S7Item item in items)
                {
                    item.CreateSpecification().WriteTo(stream);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Builds the write-variable request parameter and data for the items (function 0x05).
        /// </summary>
        internal static void CreateWriteRequest(IList<S7Item> items, out byte[] parameter, out byte[] data)
        {
            parameter = CreateReadParameter(items);
            parameter[0] = 0x05;
            using (MemoryStream stream = new MemoryStream())
            {
                for (int i = 0; i < items.Count; i++)
                {
                    S7Item item = items[i];
                    DataPacket packet = new DataPacket();
                    packet.SetFlags(item.IsBit ? DataType.Bit : item.IsTimerOrCounter ? DataType.OctetString : DataType.Byte);
                    packet.SetLength((ushort)(item.IsBit || item.IsTimerOrCounter ? item.Data.Length : item.Data.Length * 8));
                    packet.SetPayload(item.Data);
                    packet.Serialize(stream);
                    if ((item.Data.Length & 1) != 0 && i < items.Count - 1)
                    {
                        stream.WriteByte(0);
                    }
                }
                data = stream.ToArray();
            }
        }

        /// <summary>
        /// Takes the data items of a read-variable reply into the items; returns 0 or an error code.
        /// </summary>
        internal static int ParseReadReply(S7Reply reply, IList<S7Item> items)
        {
            if (reply.Status != 0)
            {
                return reply.Status;
            }
            if (reply.Parameter.Length < 2 || reply.Parameter[0] != 0x04 || reply.Parameter[1] != items.Count)
            {
                return (int)PlcStatusCode.General;
            }
            using (MemoryStream stream = new MemoryStream(reply.Data))
            {
                foreach (S7Item item in items)
                {
                    SubItemRecord record = new SubItemRecord();
                    if (!record.TryRead(stream))
                    {
                        return (int)PlcStatusCode.General;
                    }
                    item.Result = ToStatus(record.GetResultCode(), item.AreaCode);
                    item.Data = record.GetData();
                    if (item.Result == 0 && item.Data.Length < item.ByteCount)
                    {
                        item.Result = (int)PlcStatusCode.RangeError;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Maps the return code of a data item to a status code.
        /// </summary>
        internal static int ToStatus(ResultCode code, byte areaCode)
        {
            switch (code)
            {
                case ResultCode.Success: return (int)PlcStatusCode.NoError;
                case ResultCode.ObjectDoesNotExist: return areaCode == 0x84 ? (int)PlcStatusCode.BlockNotFound : (int)PlcStatusCode.RangeError;
                case ResultCode.AddressOutOfRange: return (int)PlcStatusCode.RangeError;
                case ResultCode.AccessDenied: return (int)PlcStatusCode.AccessMode;
                case ResultCode.DataTypeNotSupported: return (int)PlcStatusCode.TypeNotSupported;
                case ResultCode.DataTypeInconsistent: return (int)PlcStatusCode.BadDataType;
                case ResultCode.HardwareFault: return (int)PlcStatusCode.MemoryError;
                default: return (int)PlcStatusCode.General;
            }
        }

        private static S7Item CreateItem(ref IPS7_RQ_MULTI rq)
        {
            int size = GetS7Size(rq.DataType);
            if (size == 0 || rq.Cnt <= 0 || rq.PcDataType < 0 || rq.PcDataType >= IPS7RdMulti.PCDtSize.Length)
            {
                return null;
            }
            if (rq.DataType == 0)
            {
                if (rq.Cnt == 1)
                {
                    return S7Item.Create((char)rq.DataArea, rq.DBNr, rq.Start, rq.StartBit, 1, true);
                }
                // several bits: the bytes that hold them
                return S7Item.Create((char)rq.DataArea, rq.DBNr, rq.Start, 0, (rq.StartBit + rq.Cnt + 7) / 8, false);
            }
            if (rq.DataType == 9)
            {
                // S7 STRING: maximum length, actual length, Cnt - 1 characters
                return S7Item.Create((char)rq.DataArea, rq.DBNr, rq.Start, 0, rq.Cnt + 1, false);
            }
            return S7Item.Create((char)rq.DataArea, rq.DBNr, rq.Start, 0, size * rq.Cnt, false);
        }

        /// <summary>
        /// Converts the S7 data of a multi-variable item to its PC data type.
        /// </summary>
        internal static byte[] ToPc(byte[] s7, ref IPS7_RQ_MULTI rq)
        {
            int size = GetS7Size(rq.DataType);
            int pcSize = IPS7RdMulti.PCDtSize[rq.PcDataType];
            byte[] pc = new byte[pcSize * rq.Cnt];
            if (rq.DataType == 9)
            {
                int length = Math.Min(s7.Length > 1 ? s7[1] : 0, Math.Min(s7.Length - 2, pc.Length - 1));
                Array.Copy(s7, 2, pc, 0, Math.Max(0, length));
                return pc;
            }
            for (int i = 0; i < rq.Cnt; i++)
            {
                ReadOnlySpan<byte> e = rq.DataType == 0 && rq.Cnt > 1 ? s7.AsSpan((rq.StartBit + i) / 8, 1) : s7.AsSpan(i * size, size);
                long integer = 0;
                double real = 0;
                bool isReal = false;
                switch (rq.DataType)
                {
                    case 0: integer = rq.Cnt > 1 ? (e[0] >> ((rq.StartBit + i) % 8)) & 1 : e[0] & 1; break;
                    case 1: case 9: integer = e[0]; break;
                    case 2: case 7: case 8: integer = BinaryPrimitives.ReadUInt16BigEndian(e); break;
                    case 3: integer = BinaryPrimitives.ReadInt16BigEndian(e); break;
                    case 4: integer = BinaryPrimitives.ReadUInt32BigEndian(e); break;
                    case 5: integer = BinaryPrimitives.ReadInt32BigEndian(e); break;
                    case 6: real = BinaryPrimitives.ReadSingleBigEndian(e); isReal = true; break;
                    case 11: integer = BinaryPrimitives.ReadInt64BigEndian(e); break;
                    case 12: real = BinaryPrimitives.ReadDoubleBigEndian(e); isReal = true; break;
                }
                Span<byte> t = pc.AsSpan(i * pcSize, pcSize);
                switch ((PCDataType)rq.PcDataType)
                {
                    case PCDataType.BYTE: case PCDataType.STRING: t[0] = (byte)(isReal ? (long)real : integer); break;
                    case PCDataType.INT16: BinaryPrimitives.WriteInt16LittleEndian(t, (short)(isReal ? (long)real : integer)); break;
                    case PCDataType.WORD16: BinaryPrimitives.WriteUInt16LittleEndian(t, (ushort)(isReal ? (long)real : integer)); break;
                    case PCDataType.INT32: BinaryPrimitives.WriteInt32LittleEndian(t, (int)(isReal ? (long)real : integer)); break;
                    case PCDataType.WORD32: BinaryPrimitives.WriteUInt32LittleEndian(t, (uint)(isReal ? (long)real : integer)); break;
                    case PCDataType.FLOAT: BinaryPrimitives.WriteSingleLittleEndian(t, (float)(isReal ? real : integer)); break;
                    case PCDataType.DOUBLE: BinaryPrimitives.WriteDoubleLittleEndian(t, isReal ? real : integer); break;
                    case PCDataType.INT64: BinaryPrimitives.WriteInt64LittleEndian(t, isReal ? (long)real : integer); break;
                    case PCDataType.UINT64: BinaryPrimitives.WriteUInt64LittleEndian(t, unchecked((ulong)(isReal ? (long)real : integer))); break;
                }
            }
            return pc;
        }

        /// <summary>
        /// Converts the PC data of a multi-variable item to its S7 data type.
        /// </summary>
        internal static byte[] ToS7(ref IPS7_RQ_MULTI rq)
        {
            int size = GetS7Size(rq.DataType);
            int pcSize = IPS7RdMulti.PCDtSize[rq.PcDataType];
            if (rq.DataType == 9)
            {
                int max = Math.Max(0, rq.Cnt - 1);
                byte[] text = new byte[max + 2];
                int length = Array.IndexOf(rq.DataBuf, (byte)0);
                length = Math.Min(length < 0 ? rq.DataBuf.Length : length, max);
                text[0] = (byte)max;
                text[1] = (byte)length;
                Array.Copy(rq.DataBuf, 0, text, 2, length);
                return text;
            }
            byte[] s7 = new byte[size * rq.Cnt];
            for (int i = 0; i < rq.Cnt; i++)
            {
                ReadOnlySpan<byte> p = rq.DataBuf.AsSpan(i * pcSize, pcSize);
                long integer = 0;
                double real = 0;
                bool isReal = false;
                switch ((PCDataType)rq.PcDataType)
                {
                    case PCDataType.BYTE: case PCDataType.STRING: integer = p[0]; break;
                    case PCDataType.INT16: integer = BinaryPrimitives.ReadInt16LittleEndian(p); break;
                    case PCDataType.WORD16: integer = BinaryPrimitives.ReadUInt16LittleEndian(p); break;
                    case PCDataType.INT32: integer = BinaryPrimitives.ReadInt32LittleEndian(p); break;
                    case PCDataType.WORD32: integer = BinaryPrimitives.ReadUInt32LittleEndian(p); break;
                    case PCDataType.FLOAT: real = BinaryPrimitives.ReadSingleLittleEndian(p); isReal = true; break;
                    case PCDataType.DOUBLE: real = BinaryPrimitives.ReadDoubleLittleEndian(p); isReal = true; break;
                    case PCDataType.INT64: integer = BinaryPrimitives.ReadInt64LittleEndian(p); break;
                    case PCDataType.UINT64: integer = unchecked((long)BinaryPrimitives.ReadUInt64LittleEndian(p)); break;
                }
                Span<byte> t = s7.AsSpan(i * size, size);
                long whole = isReal ? (long)real : integer;
                switch (rq.DataType)
                {
                    case 0: t[0] = (byte)(whole != 0 ? 1 : 0); break;
                    case 1: case 9: t[0] = (byte)whole; break;
                    case 2: case 7: case 8: case 3: BinaryPrimitives.WriteUInt16BigEndian(t, unchecked((ushort)whole)); break;
                    case 4: case 5: BinaryPrimitives.WriteUInt32BigEndian(t, unchecked((uint)whole)); break;
                    case 6: BinaryPrimitives.WriteSingleBigEndian(t, (float)(isReal ? real : integer)); break;
                    case 11: BinaryPrimitives.WriteInt64BigEndian(t, whole); break;
                    case 12: BinaryPrimitives.WriteDoubleBigEndian(t, isReal ? real : integer); break;
                }
            }
            return s7;
        }

        #endregion

        #region Transport

        private int ReadValues<T>(char area, uint db, uint start, uint count, T[] buffer, int size, Func<byte[], int, T> decode)
        {
            if (buffer == null || buffer.Length < count)
            {
                return (int)PlcStatusCode.PcBufferSize;
            }
            if (count == 0 || (long)count * size > MaxItemBytes)
            {
                return (int)PlcStatusCode.BadDataCount;
            }
            byte[] raw = new byte[count * size];
            int result = this.ReadBytes(area, (int)db, (int)start, raw);
            if (result != 0)
            {
                return result;
            }
            for (int i = 0; i < count; i++)
            {
                buffer[i] = decode(raw, i * size);
            }
            return (int)PlcStatusCode.NoError;
        }

        private int ReadValue<T>(char area, uint db, uint start, ref T value, int size, Func<byte[], int, T> decode)
        {
            T[] buffer = new T[1];
            int result = this.ReadValues(area, db, start, 1, buffer, size, decode);
            if (result == 0)
            {
                value = buffer[0];
            }
            return result;
        }

        private int WriteValues<T>(char area, uint db, uint start, uint count, T[] values, int size, Action<byte[], int, T> encode)
        {
            if (values == null || values.Length < count)
            {
                return (int)PlcStatusCode.PcBufferSize;
            }
            if (count == 0 || (long)count * size > MaxItemBytes)
            {
                return (int)PlcStatusCode.BadDataCount;
            }
            byte[] raw = new byte[count * size];
            for (int i = 0; i < count; i++)
            {
                encode(raw, i * size, values[i]);
            }
            return this.WriteBytes(area, (int)db, (int)start, raw);
        }

        /// <summary>
        /// Reads <c>target.Length</c> bytes in as many requests as the PDU size needs.
        /// </summary>
        private int ReadBytes(char area, int db, int start, byte[] target)
        {
            lock (this.syncRoot)
            {
                if (target.Length == 0 || target.Length > MaxItemBytes)
                {
                    return (int)PlcStatusCode.BadDataCount;
                }
                byte areaCode = GetAreaCode(area);
                if (areaCode == 0)
                {
                    return (int)PlcStatusCode.BadDataType;
                }
                bool timerOrCounter = areaCode == 0x1C || areaCode == 0x1D;
                int chunk = (this.pduSize - 18) & ~1;
                int done = 0;
                while (done < target.Length)
                {
                    int length = Math.Min(chunk, target.Length - done);
                    int offset = timerOrCounter ? start + done / 2 : start + done;
                    S7Item item = S7Item.Create(area, db, offset, 0, length, false);
                    int result = this.ReadItems(new List<S7Item> { item });
                    if (result == 0)
                    {
                        result = item.Result;
                    }
                    if (result != 0)
                    {
                        return result;
                    }
                    Array.Copy(item.Data, 0, target, done, length);
                    done += length;
                }
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Writes the bytes in as many requests as the PDU size needs.
        /// </summary>
        private int WriteBytes(char area, int db, int start, byte[] source)
        {
            lock (this.syncRoot)
            {
                if (source.Length == 0 || source.Length > MaxItemBytes)
                {
                    return (int)PlcStatusCode.BadDataCount;
                }
                byte areaCode = GetAreaCode(area);
                if (areaCode == 0)
                {
                    return (int)PlcStatusCode.BadDataType;
                }
                bool timerOrCounter = areaCode == 0x1C || areaCode == 0x1D;
                int chunk = (this.pduSize - 28) & ~1;
                int done = 0;
                while (done < source.Length)
                {
                    int length = Math.Min(chunk, source.Length - done);
                    int offset = timerOrCounter ? start + done / 2 : start + done;
                    S7Item item = S7Item.Create(area, db, offset, 0, length, false);
                    item.Data = new byte[length];
                    Array.Copy(source, done, item.Data, 0, length);
                    int result = this.WriteItems(new List<S7Item> { item });
                    if (result == 0)
                    {
                        result = item.Result;
                    }
                    if (result != 0)
                    {
                        return result;
                    }
                    done += length;
                }
                return (int)PlcStatusCode.NoError;
            }
        }

        /// <summary>
        /// Reads the items; items too large for one PDU are read alone in parts, the others are packed into
        /// as few requests as the PDU size allows. Returns 0 when the PLC answered (see each item's result).
        /// </summary>
        private int ReadItems(List<S7Item> items)
        {
            var batch = new List<S7Item>();
            int replySize = 14;
            foreach (S7Item item in items)
            {
                int itemReply = 4 + item.ByteCount + (item.ByteCount & 1);
                if (14 + itemReply > this.pduSize)
                {
                    byte[] data = new byte[item.ByteCount];
                    item.Result = this.ReadBytes(item.Area, item.DbNumber, item.Start, data);
                    item.Data = data;
                    continue;
                }
                if (batch.Count > 0 && (replySize + itemReply > this.pduSize || 12 + 2 + (batch.Count + 1) * 12 > this.pduSize))
                {
                    int result = this.ReadBatch(batch);
                    if (result != 0)
                    {
                        return result;
                    }
                    batch.Clear();
                    replySize = 14;
                }
                batch.Add(item);
                replySize += itemReply;
            }
            return batch.Count > 0 ? this.ReadBatch(batch) : 0;
        }

        private int ReadBatch(List<S7Item> batch)
        {
            byte[] parameter = CreateReadParameter(batch);
            int result = this.Exchange(MessageKind.Request, parameter, Array.Empty<byte>(), out S7Reply reply);
            return result != 0 ? result : ParseReadReply(reply, batch);
        }

        private int WriteItems(List<S7Item> items)
        {
            var batch = new List<S7Item>();
            int requestSize = 12;
            foreach (S7Item item in items)
            {
                int itemRequest = 12 + 4 + item.Data.Length + (item.Data.Length & 1);
                if (12 + itemRequest > this.pduSize)
                {
                    item.Result = this.WriteBytes(item.Area, item.DbNumber, item.Start, item.Data);
                    continue;
                }
                if (batch.Count > 0 && requestSize + itemRequest > this.pduSize)
                {
                    int result = this.WriteBatch(batch);
                    if (result != 0)
                    {
                        return result;
                    }
                    batch.Clear();
                    requestSize = 12;
                }
                batch.Add(item);
                requestSize += itemRequest;
            }
            return batch.Count > 0 ? this.WriteBatch(batch) : 0;
        }

        private int WriteBatch(List<S7Item> batch)
        {
            CreateWriteRequest(batch, out byte[] parameter, out byte[] data);
            int result = this.Exchange(MessageKind.Request, parameter, data, out S7Reply reply);
            if (result != 0)
            {
                return result;
            }
            if (reply.Status != 0)
            {
                return reply.Status;
            }
            if (reply.Parameter.Length < 2 || reply.Parameter[0] != 0x05 || reply.Data.Length < batch.Count)
            {
                return (int)PlcStatusCode.General;
            }
            for (int i = 0; i < batch.Count; i++)
            {
                batch[i].Result = ToStatus((ResultCode)reply.Data[i], batch[i].AreaCode);
            }
            return 0;
        }

        private int ReadComponentText(ushort index, ref string text)
        {
            lock (this.syncRoot)
            {
                byte[] request = new byte[4];
                BinaryPrimitives.WriteUInt16BigEndian(request, 0x001C);
                BinaryPrimitives.WriteUInt16BigEndian(request.AsSpan(2), 0);
                int result = this.UserData(AddressKind.Cpu, BodySection.Configuration, ResultCode.Success, DataType.OctetString, request, out byte[] data);
                if (result != 0)
                {
                    return result;
                }
                // system status list: id, index, record length, record count, records (index word + text)
                if (data.Length < 8)
                {
                    return (int)PlcStatusCode.NoData;
                }
                int recordLength = BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(4));
                int records = BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(6));
                for (int i = 0; i < records; i++)
                {
                    int offset = 8 + i * recordLength;
                    if (offset + recordLength > data.Length || recordLength < 2)
                    {
                        break;
                    }
                    if (BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(offset)) == index)
                    {
                        text = Encoding.Latin1.GetString(data, offset + 2, recordLength - 2).TrimEnd('\0', ' ');
                        return (int)PlcStatusCode.NoError;
                    }
                }
                return (int)PlcStatusCode.NoData;
            }
        }

        /// <summary>
        /// Sends a userdata request (CPU functions, time, block functions) and returns the data of the reply.
        /// </summary>
        private int UserData(AddressKind group, BodySection subfunction, ResultCode code, DataType type, byte[] payload, out byte[] data)
        {
            data = Array.Empty<byte>();
            ConfiguredComponent head = new ConfiguredComponent();
            head.Code(group);
            head.Level(subfunction);
            DataPacket body = new DataPacket();
            body.SetKind(code);
            body.SetFlags(type);
            body.SetLength((ushort)payload.Length);
            body.SetPayload(payload);
            int result = this.Exchange(MessageKind.UserData, TelegramWriter.GetBytes(head), TelegramWriter.GetBytes(body), out S7Reply reply);
            if (result != 0)
            {
                return result;
            }
            if (reply.Status != 0)
            {
                return reply.Status;
            }
            DefaultDeviceConfig replyHead = new DefaultDeviceConfig();
            PacketFrame frame = new PacketFrame();
            using (MemoryStream stream = new MemoryStream(reply.Parameter))
            {
                if (!replyHead.TryReadFrom(stream))
                {
                    return (int)PlcStatusCode.General;
                }
            }
            if (replyHead.Checksum() != PlcError.None)
            {
                return replyHead.Checksum() == PlcError.InvalidBlockTypeNumber || group == AddressKind.Registry
                    ? (int)PlcStatusCode.BlockNotFound
                    : (int)PlcStatusCode.NoData;
            }
            using (MemoryStream stream = new MemoryStream(reply.Data))
            {
                if (!frame.TryReadFrom(stream))
                {
                    return (int)PlcStatusCode.General;
                }
            }
            if (frame.GetResultCode() != ResultCode.Success)
            {
                return group == AddressKind.Registry ? (int)PlcStatusCode.BlockNotFound : ToStatus(frame.GetResultCode(), 0);
            }
            data = frame.GetPayload();
            return 0;
        }

        /// <summary>
        /// Sends one S7 telegram and waits for the reply with the same reference.
        /// </summary>
        internal int Exchange(MessageKind kind, byte[] parameter, byte[] data, out S7Reply reply)
        {
            reply = null;
            TcpConnector tcp = this.connector;
            if (tcp == null || !tcp.IsOpen())
            {
                return (int)PlcStatusCode.ReferenceNotOpen;
            }
            if (10 + parameter.Length + data.Length > this.pduSize && parameter[0] != 0xF0)
            {
                return (int)PlcStatusCode.BadDataCount;
            }
            this.lastReference = (ushort)(this.lastReference == ushort.MaxValue ? 1 : this.lastReference + 1);
            byte[] telegram = CreateTelegram(kind, this.lastReference, parameter, data);
            try
            {
                tcp.SendAsync(telegram, CancellationToken.None).GetAwaiter().GetResult();
                while (true)
                {
                    byte[] message = tcp.ReceiveAsync(CancellationToken.None).GetAwaiter().GetResult();
                    if (message == null)
                    {
                        this.Drop();
                        this.socketError = (int)System.Net.Sockets.SocketError.ConnectionReset;
                        return (int)PlcStatusCode.SocketError;
                    }
                    reply = S7Reply.Parse(message);
                    if (reply == null)
                    {
                        return (int)PlcStatusCode.General;
                    }
                    if (reply.Reference == this.lastReference)
                    {
                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                this.Drop();
                return this.ToStatus(ex);
            }
        }

        /// <summary>
        /// Builds an S7 telegram: header (10 bytes), parameter, data.
        /// </summary>
        internal static byte[] CreateTelegram(MessageKind kind, ushort reference, byte[] parameter, byte[] data)
        {
            DeviceSettings header = new DeviceSettings(kind);
            header.SetIdentifier(reference);
            header.SetParameterLength((ushort)parameter.Length);
            header.SetDataLength((ushort)data.Length);
            using (MemoryStream stream = new MemoryStream())
            {
                header.WriteTo(stream);
                stream.Write(parameter, 0, parameter.Length);
                stream.Write(data, 0, data.Length);
                return stream.ToArray();
            }
        }

        private int ToStatus(Exception ex)
        {
            while (ex is AggregateException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            if (ex is SocketException socket)
            {
                this.socketError = (int)socket.SocketErrorCode;
                return socket.SocketErrorCode == System.Net.Sockets.SocketError.TimedOut ? (int)PlcStatusCode.Timeout : (int)PlcStatusCode.SocketError;
            }
            if (ex is IOException && ex.InnerException is SocketException inner)
            {
                this.socketError = (int)inner.SocketErrorCode;
                return (int)PlcStatusCode.SocketError;
            }
            if (ex is OperationCanceledException || ex is TimeoutException)
            {
                return (int)PlcStatusCode.Timeout;
            }
            if (ex is EndOfStreamException)
            {
                this.socketError = (int)System.Net.Sockets.SocketError.ConnectionReset;
                return (int)PlcStatusCode.SocketError;
            }
            if (ex is IOException || ex is InvalidDataException)
            {
                return (int)PlcStatusCode.CpuNotFound;
            }
            return (int)PlcStatusCode.General;
        }

        private void Drop()
        {
            TcpConnector tcp = this.connector;
            this.connector = null;
            if (tcp != null)
            {
                try
                {
                    tcp.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion
    }
}
