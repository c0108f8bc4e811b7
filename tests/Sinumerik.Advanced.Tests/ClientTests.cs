using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DeviceStandIn;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    /// <summary>
    /// <see cref="SinumerikClient" /> from a <c>sinumerik://</c> address, against the stand-in on 127.0.0.51.
    /// </summary>
    public class ClientTests : IDisposable
    {
        private const string Address = "127.0.0.51";

        private const string NoListenerAddress = "127.0.0.59";

        private readonly StandInDevice device;

        private readonly string defFile;

        public ClientTests()
        {
            this.device = new StandInDevice(IPAddress.Parse(Address));
            this.device.Start();
            this.device.CreateDataBlock(10, 16);
            this.defFile = Path.Combine(Path.GetTempPath(), "ClientTests." + Guid.NewGuid().ToString("N") + ".def");
            File.WriteAllText(this.defFile, "%_N_SGUD_DEF\n;$PATH=/_N_DEF_DIR\nDEF NCK INT counter\nDEF NCK REAL speed\nM30\n");
        }

        public void Dispose()
        {
            this.device.Dispose();
            File.Delete(this.defFile);
        }

        [Fact]
        public void ClientConnectsWritesReadsTransfersAndDisconnects()
        {
            using var client = new SinumerikClient("sinumerik://" + Address);
            client.LoadVariables(this.defFile);
            client.Connect();
            Assert.Equal(SinumerikClientState.Connected, client.State);

            client.WriteValue("/Channel/Parameter/R[u1,3]", 12.5);
            client.WriteValue("DB10.DBW2", (short)4711);
            Assert.Equal(12.5, client.ReadValue<double>("/Channel/Parameter/R[u1,3]"));
            Assert.Equal((short)4711, client.ReadValue("DB10.DBW2"));

            client.WriteValues(
                new KeyValuePair<string, object>("/Channel/Parameter/R[u1,4]", 1.5),
                new KeyValuePair<string, object>("MB3", (byte)42),
                new KeyValuePair<string, object>("DB10.DBD4", 123456));
            Assert.Equal(
                new object[] { 1.5, (byte)42, 123456, 12.5 },
                client.ReadValues("/Channel/Parameter/R[u1,4]", "MB3", "DB10.DBD4", "/Channel/Parameter/R[u1,3]"));

            client.WriteValue("/Channel/Parameter/R[u1,10]", new object[] { 0.5, 1.0 });
            client.WriteValue("DB10.DBW8", new object[] { (short)1, (short)-2 });
            Assert.Equal(new object[] { 0.5, 1.0 }, client.ReadValue("/Channel/Parameter/R[u1,10]", 2));
            Assert.Equal(new object[] { (short)1, (short)-2 }, client.ReadValue("DB10.DBW8", 2));

            client.WriteVariable(new NcuVariable("MW6") { Value = (short)-12 });
            client.WriteVariables(new NcuVariable("/Channel/Parameter/R[u1,5]") { Value = 7.75 }, new NcuVariable("DB10.DBB0") { Value = (byte)9 });
            Assert.Equal((short)-12, client.ReadVariable(new NcuVariable("MW6")));
            Assert.Equal(
                new object[] { 7.75, (byte)9 },
                client.ReadVariables(new NcuVariable("/Channel/Parameter/R[u1,5]"), new NcuVariable("DB10.DBB0")));

            client.WriteValue("counter", 815);
            Assert.Equal(815, client.ReadValue<int>("counter"));

            byte[] program = Encoding.ASCII.GetBytes("N10 G0 X0\nN20 G1 X10 F100\nM30\n");
            client.Download("/_N_MPF_DIR/_N_CLIENT_MPF", NcFile.Create("/_N_MPF_DIR/_N_CLIENT_MPF", program));
            Assert.Equal(program, client.Upload("/_N_MPF_DIR/_N_CLIENT_MPF").Data.Value.ToArray());

            client.Disconnect();
            Assert.Equal(SinumerikClientState.Disconnected, client.State);
        }

        [Fact]
        public void MalformedAddressIsRefusedAndAnUnreachableOneFailsOnConnect()
        {
            Assert.Throws<UriFormatException>(() => new SinumerikClient("not an address"));
            foreach (string address in new[] { "http://" + Address, "sinumerik.xl://" + Address })
            {
                using var client = new SinumerikClient(address);
                NcuException refused = Assert.Throws<NcuException>(() => client.Connect());
                Assert.IsType<InvalidOperationException>(refused.GetBaseException());
                Assert.Equal(SinumerikClientState.Disconnected, client.State);
            }

            using var unreachable = new SinumerikClient("sinumerik://" + NoListenerAddress);
            NcuException failed = Assert.Throws<NcuException>(() => unreachable.Connect());
            Assert.IsType<SocketException>(failed.GetBaseException());
            Assert.Equal(SinumerikClientState.Disconnected, unreachable.State);
        }
    }
}
