// STAND-IN: this file stands in for the devices the library talks to, a SINUMERIK NCU and a SIMATIC S7 PLC.
// It is not a rebuilt controller: it listens for ISO-on-TCP (RFC 1006) on one address, keeps the PLC memory areas
// and the NC variables that clients write in memory (it starts empty), and answers the S7 requests the library sends
// in their public layouts: connect, setup communication, read and write variables (ANY and NCK items), the device
// identification, the clock and the length of a data block. Values written are the values read back; nothing is canned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    /// <summary>
    /// A stand-in for a SINUMERIK NCU with its SIMATIC S7 PLC, answering on ISO-on-TCP.
    /// </summary>
    public sealed partial class StandInDevice : IDisposable
    {
        private const byte ReturnOk = 0xFF;
        private const byte ReturnAddressOutOfRange = 0x05;
        private const byte ReturnDataTypeNotSupported = 0x06;
        private const byte ReturnObjectDoesNotExist = 0x0A;
        private const byte AreaDataBlock = 0x84;

        private readonly object sync = new object();
        private readonly Dictionary<(byte Area, int Number), byte[]> plcAreas = new Dictionary<(byte, int), byte[]>();
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly TcpListener listener;
        private TimeSpan clockOffset;

        /// <summary>
        /// Creates a stand-in that listens on the address and port given (port 102 is ISO-on-TCP's).
        /// </summary>
        public StandInDevice(IPAddress address, int port = 102)
        {
            this.listener = new TcpListener(address, port);
            this.HoldEmptyEventLists();
        }

        /// <summary>Gets or sets the name the device reports as its station name.</summary>
        public string Name { get; set; } = "Stand-in";

        /// <summary>Gets or sets the order number the device reports.</summary>
        public string OrderNumber { get; set; } = "6ES7 000-0STAND-IN";

        /// <summary>Gets or sets the serial number the device reports.</summary>
        public string SerialNumber { get; set; } = "S STAND-IN 0001";

        /// <summary>Gets the endpoint the stand-in listens on.</summary>
        public IPEndPoint EndPoint => (IPEndPoint)this.listener.LocalEndpoint;

        /// <summary>Starts listening and answering clients on background threads.</summary>
        public void Start()
        {
            this.listener.Start();
            new Thread(this.AcceptLoop) { IsBackground = true, Name = "stand-in accept" }.Start();
        }

        /// <summary>Stops listening and closes every client connection.</summary>
        public void Dispose()
        {
            this.listener.Stop();
            lock (this.clients)
            {
                foreach (TcpClient client in this.clients)
                {
                    client.Close();
                }
                this.clients.Clear();
            }
        }

        /// <summary>Creates (or resizes) a data block of the length given, zero filled.</summary>
        public void CreateDataBlock(int number, int length)
        {
            lock (this.sync)
            {
                byte[] data = new byte[length];
                if (this.plcAreas.TryGetValue((AreaDataBlock, number), out byte[] old))
                {
                    Array.Copy(old, data, Math.Min(old.Length, length));
                }
                this.plcAreas[(AreaDataBlock, number)] = data;
            }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = this.listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (this.clients)
                {
                    this.clients.Add(client);
                }
                new Thread(() => this.Serve(client)) { IsBackground = true, Name = "stand-in client" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    MemoryStream pending = new MemoryStream();
                    while (true)
                    {
                        byte[] tpkt = ReadExactly(stream, 4);
                        if (tpkt == null || tpkt[0] != 3)
                        {
                            return;
                        }
                        byte[] body = ReadExactly(stream, ((tpkt[2] << 8) | tpkt[3]) - 4);
                        if (body == null)
                        {
                            return;
                        }
                        byte pduType = (byte)(body[1] & 0xF0);
                        if (pduType == 0xE0)
                        {
                            this.Send(stream, ConnectConfirm(body), false);
                        }
                        else if (pduType == 0xF0)
                        {
                            int headerLength = body[0] + 1;
                            pending.Write(body, headerLength, body.Length - headerLength);
                            if ((body[2] & 0x80) != 0)
                            {
                                byte[] request = pending.ToArray();
                                pending.SetLength(0);
                                byte[] response = this.Answer(request);
                                if (response != null)
                                {
                                    this.Send(stream, response, true);
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (this.clients)
                {
                    this.clients.Remove(client);
                }
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        private void Send(Stream stream, byte[] payload, bool data)
        {
            int header = data ? 7 : 4;
            byte[] frame = new byte[header + payload.Length];
            frame[0] = 3;
            frame[2] = (byte)(frame.Length >> 8);
            frame[3] = (byte)frame.Length;
            if (data)
            {
                frame[4] = 2;
                frame[5] = 0xF0;
                frame[6] = 0x80;
            }
            payload.CopyTo(frame, header);
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
            }
        }

        // Connect confirm: the connect request's parameters (TSAPs, TPDU size) echoed back.
        private static byte[] ConnectConfirm(byte[] request)
        {
            byte[] confirm = (byte[])request.Clone();
            confirm[1] = 0xD0;
            confirm[2] = request[4];
            confirm[3] = request[5];
            confirm[4] = 0x00;
            confirm[5] = 0x01;
            return confirm;
        }

        private byte[] Answer(byte[] request)
        {
            if (request.Length < 10 || request[0] != 0x32)
            {
                return null;
            }
            byte type = request[1];
            int parameterLength = BigEndian(request, 6);
            int dataLength = BigEndian(request, 8);
            byte[] parameter = Slice(request, 10, parameterLength);
            byte[] data = Slice(request, 10 + parameterLength, dataLength);
            if (type == 0x07)
            {
                return this.AnswerUserData(request, parameter, data);
            }
            if (type != 0x01 || parameter.Length == 0)
            {
                return null;
            }
            switch (parameter[0])
            {
                case 0xF0:
                    return AckData(request, parameter, Array.Empty<byte>(), 0, 0);
                case 0x04:
                    return AckData(request, new byte[] { 0x04, parameter[1] }, this.ReadItems(parameter), 0, 0);
                case 0x05:
                    return AckData(request, new byte[] { 0x05, parameter[1] }, this.WriteItems(parameter, data), 0, 0);
                default:
                    // Functions of the NC (files, PI services), else not implemented: error class 0x84, code 0x01.
                    return this.AnswerNcJob(request, parameter, data) ?? AckData(request, new byte[] { parameter[0] }, Array.Empty<byte>(), 0x84, 0x01);
            }
        }

        private static byte[] AckData(byte[] request, byte[] parameter, byte[] data, byte errorClass, byte errorCode)
        {
            byte[] response = new byte[12 + parameter.Length + data.Length];
            response[0] = 0x32;
            response[1] = 0x03;
            response[4] = request[4];
            response[5] = request[5];
            response[6] = (byte)(parameter.Length >> 8);
            response[7] = (byte)parameter.Length;
            response[8] = (byte)(data.Length >> 8);
            response[9] = (byte)data.Length;
            response[10] = errorClass;
            response[11] = errorCode;
            parameter.CopyTo(response, 12);
            data.CopyTo(response, 12 + parameter.Length);
            return response;
        }

        private byte[] ReadItems(byte[] parameter)
        {
            MemoryStream output = new MemoryStream();
            int count = parameter[1];
            int offset = 2;
            for (int i = 0; i < count; i++)
            {
                int itemLength = parameter[offset + 1] + 2;
                byte[] item = Slice(parameter, offset, itemLength);
                offset += itemLength;
                byte returnCode;
                byte transportSize = 0x04;
                byte[] value = Array.Empty<byte>();
                bool bits = false;
                lock (this.sync)
                {
                    if (item[2] == 0x10)
                    {
                        returnCode = this.ReadAny(item, out value, out bits);
                        transportSize = bits ? (byte)0x03 : IsCounterOrTimer(item[8]) ? (byte)0x09 : (byte)0x04;
                    }
                    else if (item[2] == 0x82)
                    {
                        returnCode = this.ReadNck(item, out value);
                        transportSize = 0x09;
                    }
                    else
                    {
                        returnCode = ReturnDataTypeNotSupported;
                    }
                }
                if (returnCode != ReturnOk)
                {
                    transportSize = 0;
                    value = Array.Empty<byte>();
                }
                int length = transportSize == 0x04 ? value.Length * 8 : transportSize == 0x03 ? value.Length : value.Length;
                output.WriteByte(returnCode);
                output.WriteByte(transportSize);
                output.WriteByte((byte)(length >> 8));
                output.WriteByte((byte)length);
                output.Write(value, 0, value.Length);
                if (value.Length % 2 == 1 && i < count - 1)
                {
                    output.WriteByte(0);
                }
            }
            return output.ToArray();
        }

        private byte[] WriteItems(byte[] parameter, byte[] data)
        {
            MemoryStream output = new MemoryStream();
            int count = parameter[1];
            int offset = 2;
            int dataOffset = 0;
            for (int i = 0; i < count; i++)
            {
                int itemLength = parameter[offset + 1] + 2;
                byte[] item = Slice(parameter, offset, itemLength);
                offset += itemLength;
                byte transportSize = data[dataOffset + 1];
                int length = BigEndian(data, dataOffset + 2);
                int byteCount = transportSize == 0x03 ? (length + 7) / 8 : transportSize == 0x04 || transportSize == 0x05 ? length / 8 : length;
                byte[] value = Slice(data, dataOffset + 4, byteCount);
                dataOffset += 4 + byteCount + (byteCount % 2 == 1 && i < count - 1 ? 1 : 0);
                byte returnCode;
                lock (this.sync)
                {
                    returnCode = item[2] == 0x10 ? this.WriteAny(item, value) : item[2] == 0x82 ? this.WriteNck(item, value) : ReturnDataTypeNotSupported;
                }
                output.WriteByte(returnCode);
            }
            return output.ToArray();
        }

        private static bool IsCounterOrTimer(byte area)
        {
            return area == 0x1C || area == 0x1D;
        }

        private static int ElementSize(byte transportSize)
        {
            switch (transportSize)
            {
                case 0x04: case 0x05: case 0x0A: case 0x0D: case 0x1C: case 0x1D:
                    return 2;
                case 0x06: case 0x07: case 0x08: case 0x0B: case 0x0C:
                    return 4;
                case 0x0F:
                    return 8;
                default:
                    return 1;
            }
        }

        // Locates an ANY item (syntax 0x10) in the PLC memory; data blocks exist once created or written.
        private byte ReadAny(byte[] item, out byte[] value, out bool bits)
        {
            value = null;
            bits = item[3] == 0x01;
            int count = BigEndian(item, 4);
            int number = BigEndian(item, 6);
            byte area = item[8];
            int address = (item[9] << 16) | (item[10] << 8) | item[11];
            int start = IsCounterOrTimer(area) ? address * 2 : address >> 3;
            int length = bits ? 1 : count * ElementSize(item[3]);
            byte[] memory = this.Memory(area, number, false);
            if (memory == null)
            {
                return ReturnObjectDoesNotExist;
            }
            if (start + length > memory.Length)
            {
                return ReturnAddressOutOfRange;
            }
            value = bits ? new[] { (byte)((memory[start] >> (address & 7)) & 1) } : Slice(memory, start, length);
            return ReturnOk;
        }

        private byte WriteAny(byte[] item, byte[] value)
        {
            bool bits = item[3] == 0x01;
            int number = BigEndian(item, 6);
            byte area = item[8];
            int address = (item[9] << 16) | (item[10] << 8) | item[11];
            int start = IsCounterOrTimer(area) ? address * 2 : address >> 3;
            byte[] memory = this.Memory(area, number, true);
            if (start + (bits ? 1 : value.Length) > memory.Length)
            {
                if (area != AreaDataBlock)
                {
                    return ReturnAddressOutOfRange;
                }
                Array.Resize(ref memory, start + (bits ? 1 : value.Length));
                this.plcAreas[(area, number)] = memory;
            }
            if (bits)
            {
                int mask = 1 << (address & 7);
                memory[start] = (byte)((value[0] & 1) != 0 ? memory[start] | mask : memory[start] & ~mask);
            }
            else
            {
                value.CopyTo(memory, start);
            }
            return ReturnOk;
        }

        private byte[] Memory(byte area, int number, bool create)
        {
            int key = area == AreaDataBlock || area == 0x85 ? number : 0;
            if (!this.plcAreas.TryGetValue((area, key), out byte[] memory))
            {
                if (!create && (area == AreaDataBlock || area == 0x85))
                {
                    return null;
                }
                memory = new byte[area == AreaDataBlock || area == 0x85 ? 0 : 65536];
                this.plcAreas[(area, key)] = memory;
            }
            return memory;
        }

        // Userdata (ROSCTR 7): block functions (group 3: block info), CPU functions (group 4: read SZL) and time functions (group 7: read and set the clock).
        private byte[] AnswerUserData(byte[] request, byte[] parameter, byte[] data)
        {
            int group = parameter[5] & 0x0F;
            byte subfunction = parameter[6];
            byte[] payload = Slice(data, 4, data.Length < 4 ? 0 : BigEndian(data, 2));
            byte[] answer = null;
            ushort error = 0;
            if (group == 4 && subfunction == 0x01)
            {
                answer = this.ReadSzl(BigEndian(payload, 0), BigEndian(payload, 2));
            }
            else if (group == 3 && subfunction == 0x03 && payload.Length >= 8)
            {
                answer = this.BlockInfo(Encoding.ASCII.GetString(payload, 0, 8));
            }
            else if (group == 7 && subfunction == 0x01)
            {
                answer = EncodeClock(DateTime.Now + this.clockOffset);
            }
            else if (group == 7 && subfunction == 0x02 && payload.Length >= 10)
            {
                this.clockOffset = DecodeClock(payload) - DateTime.Now;
                answer = Array.Empty<byte>();
            }
            if (answer == null)
            {
                error = 0xD401;
            }
            byte[] responseParameter = { 0x00, 0x01, 0x12, 0x08, 0x12, (byte)(0x80 | group), subfunction, parameter[7], 0x00, 0x00, (byte)(error >> 8), (byte)error };
            byte[] responseData = new byte[4 + (answer?.Length ?? 0)];
            responseData[0] = answer == null ? ReturnObjectDoesNotExist : ReturnOk;
            responseData[1] = answer == null ? (byte)0x00 : (byte)0x09;
            responseData[2] = (byte)((responseData.Length - 4) >> 8);
            responseData[3] = (byte)(responseData.Length - 4);
            answer?.CopyTo(responseData, 4);
            byte[] response = new byte[10 + responseParameter.Length + responseData.Length];
            response[0] = 0x32;
            response[1] = 0x07;
            response[4] = request[4];
            response[5] = request[5];
            response[6] = 0;
            response[7] = (byte)responseParameter.Length;
            response[8] = (byte)(responseData.Length >> 8);
            response[9] = (byte)responseData.Length;
            responseParameter.CopyTo(response, 10);
            responseData.CopyTo(response, 10 + responseParameter.Length);
            return response;
        }

        // Block info of a data block, asked for as "0A" + five digits + "A". The reply in the public layout (78 bytes):
        // constant 0x01, block type, info length, "pp", flags, language (0x05: DB) at 10, sub block type (0x0A: DB) at 11,
        // number at 12, load memory length, security, code and interface time stamps, SSB, ADD and local data lengths,
        // the MC7 code length (of a DB: its data length) at 40, author, family, name, version, checksum; unknown fields stay 0.
        private byte[] BlockInfo(string block)
        {
            if (!block.StartsWith("0A", StringComparison.Ordinal) || !int.TryParse(block.Substring(2, 5), out int number))
            {
                return null;
            }
            lock (this.sync)
            {
                if (!this.plcAreas.TryGetValue((AreaDataBlock, number), out byte[] memory))
                {
                    return null;
                }
                byte[] answer = new byte[78];
                answer[0] = 0x01;
                answer[6] = (byte)'p';
                answer[7] = (byte)'p';
                answer[10] = 0x05;
                answer[11] = 0x0A;
                answer[12] = (byte)(number >> 8);
                answer[13] = (byte)number;
                answer[40] = (byte)(memory.Length >> 8);
                answer[41] = (byte)memory.Length;
                return answer;
            }
        }

        // SZL 0x0011 (module identification, records of 28 bytes) and 0x001C (component identification, 34 bytes).
        private byte[] ReadSzl(int id, int index)
        {
            List<byte[]> records = new List<byte[]>();
            int recordLength;
            if (id == 0x0011)
            {
                recordLength = 28;
                records.Add(Record(recordLength, 1, this.OrderNumber, 20));
                records.Add(Record(recordLength, 6, this.OrderNumber, 20));
                records.Add(Record(recordLength, 7, string.Empty, 20));
            }
            else if (id == 0x001C)
            {
                recordLength = 34;
                records.Add(Record(recordLength, 1, this.Name, 32));
                records.Add(Record(recordLength, 2, this.Name, 32));
                records.Add(Record(recordLength, 3, this.Name, 32));
                records.Add(Record(recordLength, 4, "Stand-in device", 32));
                records.Add(Record(recordLength, 5, this.SerialNumber, 32));
                records.Add(Record(recordLength, 7, this.Name, 32));
                records.Add(Record(recordLength, 8, this.SerialNumber, 32));
                records.Add(Record(recordLength, 11, this.Name, 32));
            }
            else
            {
                return null;
            }
            byte[] answer = new byte[8 + records.Count * recordLength];
            answer[0] = (byte)(id >> 8);
            answer[1] = (byte)id;
            answer[2] = (byte)(index >> 8);
            answer[3] = (byte)index;
            answer[5] = (byte)recordLength;
            answer[7] = (byte)records.Count;
            for (int i = 0; i < records.Count; i++)
            {
                records[i].CopyTo(answer, 8 + i * recordLength);
            }
            return answer;
        }

        private static byte[] Record(int length, int index, string text, int textLength)
        {
            byte[] record = new byte[length];
            record[1] = (byte)index;
            byte[] ascii = Encoding.ASCII.GetBytes(text ?? string.Empty);
            Array.Copy(ascii, 0, record, 2, Math.Min(ascii.Length, textLength));
            for (int i = 2 + Math.Min(ascii.Length, textLength); i < 2 + textLength; i++)
            {
                record[i] = (byte)' ';
            }
            return record;
        }

        private static byte[] EncodeClock(DateTime time)
        {
            int milliseconds = time.Millisecond;
            return new[]
            {
                (byte)0, Bcd(time.Year / 100), Bcd(time.Year % 100), Bcd(time.Month), Bcd(time.Day),
                Bcd(time.Hour), Bcd(time.Minute), Bcd(time.Second), Bcd(milliseconds / 10),
                (byte)(((milliseconds % 10) << 4) | ((int)time.DayOfWeek + 1))
            };
        }

        private static DateTime DecodeClock(byte[] clock)
        {
            return new DateTime(FromBcd(clock[1]) * 100 + FromBcd(clock[2]), FromBcd(clock[3]), FromBcd(clock[4]),
                FromBcd(clock[5]), FromBcd(clock[6]), FromBcd(clock[7]), FromBcd(clock[8]) * 10 + (clock[9] >> 4));
        }

        private static byte Bcd(int value)
        {
            return (byte)(((value / 10) << 4) | (value % 10));
        }

        private static int FromBcd(byte value)
        {
            return (value >> 4) * 10 + (value & 0x0F);
        }

        private static int BigEndian(byte[] buffer, int offset)
        {
            return offset + 1 < buffer.Length ? (buffer[offset] << 8) | buffer[offset + 1] : 0;
        }

        private static byte[] Slice(byte[] buffer, int offset, int count)
        {
            byte[] slice = new byte[Math.Max(0, Math.Min(count, buffer.Length - offset))];
            Array.Copy(buffer, offset, slice, 0, slice.Length);
            return slice;
        }
    }
}
