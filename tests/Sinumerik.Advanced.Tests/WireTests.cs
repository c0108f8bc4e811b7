using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Simatic;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    /// <summary>
    /// Tests of the wire under <see cref="IPS7" />: the bytes of the ISO connect, the setup communication and a
    /// read request for a DB item, the parsing of replies, framing (segmenting at the PDU size, reassembly of
    /// frames) and error paths. A small scripted peer on 127.0.0.1 records what the driver sends and answers it.
    /// </summary>
    public class WireTests
    {
        /// <summary>
        /// A scripted peer: accepts one connection, answers the ISO connect and the setup communication,
        /// then answers each S7 request with the reply the test builds from it.
        /// </summary>
        private sealed class ScriptedPeer : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly Task task;

            public ScriptedPeer(ushort pduSize, Func<byte[], List<byte[]>> answer)
            {
                this.listener.Start();
                this.task = Task.Run(() =>
                {
                    using TcpClient client = this.listener.AcceptTcpClient();
                    NetworkStream stream = client.GetStream();
                    this.ConnectRequest = ReadPacket(stream);
                    byte[] confirm = { 0x03, 0x00, 0x00, 0x0E, 0x09, 0xD0, 0x00, 0x01, 0x00, 0x01, 0x00, 0xC0, 0x01, 0x0A };
                    stream.Write(confirm);
                    byte[] setup = ReadS7(stream);
                    this.Setup = setup;
                    byte[] ack = { 0x32, 0x03, 0, 0, setup[4], setup[5], 0, 8, 0, 0, 0, 0, 0xF0, 0, 0, 1, 0, 1, (byte)(pduSize >> 8), (byte)pduSize };
                    WriteS7(stream, ack, 1);
                    while (true)
                    {
                        byte[] request;
                        try
                        {
                            request = ReadS7(stream);
                        }
                        catch (IOException)
                        {
                            return;
                        }
                        if (request == null)
                        {
                            return;
                        }
                        lock (this.Requests)
                        {
                            this.Requests.Add(request);
                        }
                        List<byte[]> parts = answer(request);
                        for (int i = 0; i < parts.Count; i++)
                        {
                            WriteS7(stream, parts[i], i == parts.Count - 1 ? 1 : 0);
                        }
                    }
                });
            }

            public int Port => ((IPEndPoint)this.listener.LocalEndpoint).Port;

            public byte[] ConnectRequest { get; private set; }

            public byte[] Setup { get; private set; }

            public List<byte[]> Requests { get; } = new List<byte[]>();

            public void Dispose()
            {
                this.listener.Stop();
                try
                {
                    this.task.Wait(2000);
                }
                catch (AggregateException)
                {
                }
            }

            private static byte[] ReadPacket(Stream stream)
            {
                byte[] head = new byte[4];
                if (stream.ReadAtLeast(head, 4, false) < 4)
                {
                    return null;
                }
                byte[] body = new byte[((head[2] << 8) | head[3]) - 4];
                stream.ReadExactly(body);
                return body;
            }

            private static byte[] ReadS7(Stream stream)
            {
                using MemoryStream message = new MemoryStream();
                while (true)
                {
                    byte[] tpdu = ReadPacket(stream);
                    if (tpdu == null)
                    {
                        return null;
                    }
                    message.Write(tpdu, 3, tpdu.Length - 3);
                    if ((tpdu[2] & 0x80) != 0)
                    {
                        return message.ToArray();
                    }
                }
            }

            private static void WriteS7(Stream stream, byte[] s7, int final)
            {
                byte[] packet = new byte[7 + s7.Length];
                packet[0] = 3;
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[4] = 2;
                packet[5] = 0xF0;
                packet[6] = (byte)(final != 0 ? 0x80 : 0x00);
                s7.CopyTo(packet, 7);
                stream.Write(packet);
            }
        }

        /// <summary>
        /// Builds an ack-data reply to a read request with one data item per entry.
        /// </summary>
        private static byte[] ReadReply(byte[] request, params (byte Code, byte[] Data)[] items)
        {
            using MemoryStream data = new MemoryStream();
            for (int i = 0; i < items.Length; i++)
            {
                byte[] bytes = items[i].Data ?? Array.Empty<byte>();
                data.WriteByte(items[i].Code);
                data.WriteByte(items[i].Code == 0xFF ? (byte)0x04 : (byte)0x00);
                int bits = items[i].Code == 0xFF ? bytes.Length * 8 : 0;
                data.WriteByte((byte)(bits >> 8));
                data.WriteByte((byte)bits);
                data.Write(items[i].Code == 0xFF ? bytes : Array.Empty<byte>());
                if (bytes.Length % 2 == 1 && i < items.Length - 1)
                {
                    data.WriteByte(0);
                }
            }
            byte[] d = data.ToArray();
            byte[] reply = new byte[12 + 2 + d.Length];
            reply[0] = 0x32;
            reply[1] = 0x03;
            reply[4] = request[4];
            reply[5] = request[5];
            reply[7] = 2;
            reply[8] = (byte)(d.Length >> 8);
            reply[9] = (byte)d.Length;
            reply[12] = 0x04;
            reply[13] = (byte)items.Length;
            d.CopyTo(reply, 14);
            return reply;
        }

        private static IPS7 Connect(ScriptedPeer peer)
        {
            IPS7 s7 = new IPS7();
            Assert.Equal(0, s7.OpenEx("127.0.0.1", 0, 2, 0, 0, 1, 3000, 3000, 3000, null, null, (ushort)peer.Port));
            Assert.Equal(0, s7.Connect());
            return s7;
        }

        [Fact]
        public void ConnectSendsTsapsAndSetupCommunication()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request => new List<byte[]>());
            using IPS7 s7 = Connect(peer);

            // COTP connection request: code 0xE0, TPDU size, calling TSAP 01 00, called TSAP PG / rack 0 slot 2
            Assert.Equal(0xE0, peer.ConnectRequest[1]);
            string cr = BitConverter.ToString(peer.ConnectRequest);
            Assert.Contains("C1-02-01-00", cr);
            Assert.Contains("C2-02-01-02", cr);
            // S7 setup communication: job, function 0xF0, PDU size 960 asked for; 480 agreed
            Assert.Equal(new byte[] { 0x32, 0x01 }, peer.Setup[..2]);
            Assert.Equal(new byte[] { 0xF0, 0x00, 0x00, 0x01, 0x00, 0x01, 0x03, 0xC0 }, peer.Setup[10..]);
            Assert.Equal(480, s7.GetPduSize());
            Assert.Equal(1, s7.GetConnectStatus());
        }

        [Fact]
        public void ReadOfDbItemSendsAnyItemAndParsesTheDataItem()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request => new List<byte[]> { ReadReply(request, (0xFF, new byte[] { 0x12, 0x34, 0xAB, 0xCD })) });
            using IPS7 s7 = Connect(peer);

            ushort[] words = new ushort[2];
            Assert.Equal(0, s7.Rd('D', 5, 10, 2, words));
            Assert.Equal(new ushort[] { 0x1234, 0xABCD }, words);

            byte[] request = peer.Requests[0];
            // header: job, no data; parameter: read var, 1 item, ANY item (byte access, 4 bytes, DB5, area 0x84, byte 10 bit 0)
            Assert.Equal(new byte[] { 0x32, 0x01, 0x00, 0x00 }, request[..4]);
            Assert.Equal(new byte[] { 0x00, 0x0E, 0x00, 0x00 }, request[6..10]);
            Assert.Equal(new byte[] { 0x04, 0x01, 0x12, 0x0A, 0x10, 0x02, 0x00, 0x04, 0x00, 0x05, 0x84, 0x00, 0x00, 0x50 }, request[10..]);
        }

        [Fact]
        public void BitReadAndWriteUseBitItems()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request =>
            {
                if (request[10] == 0x05)
                {
                    return new List<byte[]> { new byte[] { 0x32, 0x03, 0, 0, request[4], request[5], 0, 2, 0, 1, 0, 0, 0x05, 0x01, 0xFF } };
                }
                byte[] reply = ReadReply(request, (0xFF, new byte[] { 1 }));
                reply[15] = 0x03;
                reply[17] = 0x01;
                return new List<byte[]> { reply };
            });
            using IPS7 s7 = Connect(peer);

            Assert.Equal(0, s7.WrBit('M', 0, 3, 5, 1));
            byte value = 0;
            Assert.Equal(0, s7.RdBit('M', 0, 3, 5, ref value));
            Assert.Equal(1, value);

            // write: ANY bit item of M 3.5, data item with transport size 0x03 and a length of 1 bit
            Assert.Equal(new byte[] { 0x05, 0x01, 0x12, 0x0A, 0x10, 0x01, 0x00, 0x01, 0x00, 0x00, 0x83, 0x00, 0x00, 0x1D }, peer.Requests[0][10..24]);
            Assert.Equal(new byte[] { 0x00, 0x03, 0x00, 0x01, 0x01 }, peer.Requests[0][24..]);
        }

        [Fact]
        public void LargeReadIsSegmentedAtThePduSize()
        {
            using ScriptedPeer peer = new ScriptedPeer(240, request =>
            {
                int count = (request[16] << 8) | request[17];
                int start = ((request[21] << 16) | (request[22] << 8) | request[23]) >> 3;
                byte[] data = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    data[i] = (byte)(start + i);
                }
                return new List<byte[]> { ReadReply(request, (0xFF, data)) };
            });
            using IPS7 s7 = Connect(peer);

            byte[] buffer = new byte[500];
            Assert.Equal(0, s7.Rd('D', 1, 0, 500, buffer));
            for (int i = 0; i < buffer.Length; i++)
            {
                Assert.Equal((byte)i, buffer[i]);
            }
            // 240 bytes PDU: 222 bytes of data a reply
            Assert.Equal(3, peer.Requests.Count);
        }

        [Fact]
        public void ReplyInSeveralFramesIsReassembled()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request =>
            {
                byte[] reply = ReadReply(request, (0xFF, new byte[] { 0, 0, 0, 42 }));
                return new List<byte[]> { reply[..9], reply[9..] };
            });
            using IPS7 s7 = Connect(peer);

            int value = 0;
            Assert.Equal(0, s7.Rd('D', 1, 0, ref value));
            Assert.Equal(42, value);
        }

        [Fact]
        public void MultiReadTakesEachItemFromOneReply()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request => new List<byte[]>
            {
                ReadReply(request, (0xFF, new byte[] { 0xFF, 0xFE }), (0x0A, null), (0xFF, new byte[] { 0x40, 0x20, 0x00, 0x00 }))
            });
            using IPS7 s7 = Connect(peer);

            IPS7RdMulti a = new IPS7RdMulti();
            a.Int16('D', 1, 0, 1, new short[1]);
            IPS7RdMulti b = new IPS7RdMulti();
            b.Byte('D', 2, 0, 1, new byte[1]);
            IPS7RdMulti c = new IPS7RdMulti();
            c.Real('M', 0, 0, 1, new float[1]);

            Assert.Equal(3, s7.RdMultiBuffered(new[] { a, b, c }, 3));
            Assert.Single(peer.Requests);
            short first = 0;
            Assert.Equal(0, a.GetData(ref first));
            Assert.Equal(-2, first);
            Assert.Equal(-34, b.Result);
            float third = 0;
            Assert.Equal(0, c.GetData(ref third));
            Assert.Equal(2.5f, third);
        }

        [Fact]
        public void ErrorCodesForMissingDbTooLargeItemAndNoListener()
        {
            using ScriptedPeer peer = new ScriptedPeer(480, request => new List<byte[]> { ReadReply(request, (0x0A, null)) });
            using IPS7 s7 = Connect(peer);

            Assert.Equal(-34, s7.Rd('D', 99, 0, 4, new byte[4]));
            Assert.Equal(-10, s7.Rd('D', 1, 0, 70000, new byte[70000]));
            Assert.Equal(-20, s7.Rd('D', 1, 0, 4, new byte[2]));

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using IPS7 unreachable = new IPS7();
            Assert.Equal(0, unreachable.OpenEx("127.0.0.1", 0, 2, 0, 0, 1, 1000, 1000, 1000, null, null, (ushort)freePort));
            Assert.Equal(-6, unreachable.Connect());
            Assert.Equal((int)SocketError.ConnectionRefused, unreachable.GetSockErr());
            Assert.Equal(-5, unreachable.Rd('D', 1, 0, 1, new byte[1]));
        }
    }
}
