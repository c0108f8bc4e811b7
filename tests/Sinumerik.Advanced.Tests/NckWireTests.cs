using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DeviceStandIn;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    /// <summary>
    /// The tests that switch the connection pool (<see cref="NckDeviceConnection.UsePool" />, a static setting, and
    /// <see cref="NckDeviceConnection.ClearAllPools" />) run apart from all other tests, so that no other connection joins or loses a pool.
    /// </summary>
    [CollectionDefinition(NckWireTests.PoolCollection, DisableParallelization = true)]
    public class NckPoolCollection
    {
    }

    /// <summary>
    /// The NC jobs over the wire: <see cref="SinumerikDevice" /> and its connection against the stand-in device on 127.0.0.31.
    /// </summary>
    [Collection(PoolCollection)]
    public class NckWireTests : IClassFixture<NckWireTests.StandIn>
    {
        /// <summary>The collection of the tests that switch the connection pool.</summary>
        public const string PoolCollection = "NckDeviceConnection.UsePool";

        private const string Address = "127.0.0.31";

        private readonly StandInDevice device;

        /// <summary>One stand-in device for the tests of this class.</summary>
        public sealed class StandIn : IDisposable
        {
            public StandIn()
            {
                this.Device = new StandInDevice(IPAddress.Parse(Address));
                this.Device.Start();
            }

            public StandInDevice Device { get; }

            public void Dispose()
            {
                this.Device.Dispose();
            }
        }

        public NckWireTests(StandIn standIn)
        {
            this.device = standIn.Device;
        }

        private static NckDeviceConnection Open()
        {
            NckDeviceConnection connection = new SinumerikDevice(Address).CreateConnection();
            connection.Open();
            connection.Connect();
            return connection;
        }

        // A location in the NCK state data (area N, unit 1, module 0x7F) by column and line.
        private static NckToken At(int column, int line = 1)
        {
            return new NckToken(NckAreas.Nck, 1, column, line, NckModuleType.StateData);
        }

        [Fact]
        public void DeviceFromAddressOrEndpointConnectsAndClosesWithStateEventsAlsoPooled()
        {
            var endpoint = new IPDeviceEndpoint(IPAddress.Parse(Address)) { NckMpiAddress = 14 };
            foreach (SinumerikDevice nc in new[] { new SinumerikDevice(Address), new SinumerikDevice(endpoint) })
            {
                using NckDeviceConnection connection = nc.CreateConnection();
                var states = new List<NckDeviceConnectionState>();
                var events = new List<string>();
                connection.StateChanged += (sender, e) => states.Add(e.NewState);
                connection.Connected += (sender, e) => events.Add("Connected");
                connection.Closed += (sender, e) => events.Add("Closed");

                connection.Open();
                connection.Connect();
                Assert.True(connection.IsConnected);
                connection.Close();

                Assert.False(connection.IsConnected);
                Assert.Equal(new[] { "Connected", "Closed" }, events);
                Assert.Equal(
                    new[]
                    {
                        NckDeviceConnectionState.Opening, NckDeviceConnectionState.Opened,
                        NckDeviceConnectionState.Connecting, NckDeviceConnectionState.Connected,
                        NckDeviceConnectionState.Closing, NckDeviceConnectionState.Closed,
                    },
                    states);
            }

            bool usePool = NckDeviceConnection.UsePool;
            NckDeviceConnection first = new SinumerikDevice(Address).CreateConnection();
            NckDeviceConnection second = new SinumerikDevice(Address).CreateConnection();
            try
            {
                NckDeviceConnection.UsePool = true;
                first.Open();
                second.Open();
                NckDeviceConnection.UsePool = usePool;
                first.Connect();
                second.Connect();

                first.WriteDouble("/Channel/Parameter/R[u1,1]", 41.5);
                Assert.Equal(41.5, second.ReadDouble("/Channel/Parameter/R[u1,1]"));
                first.Close();
                Assert.True(second.IsConnected);
                Assert.Equal(41.5, second.ReadDouble("/Channel/Parameter/R[u1,1]"));
            }
            finally
            {
                NckDeviceConnection.UsePool = usePool;
                first.Dispose();
                second.Dispose();
            }
        }

        [Fact]
        public void VariablesAreReadByNameAddressAndTypeAsScalarsArraysAndSeveralAtOnce()
        {
            using NckDeviceConnection connection = Open();
            connection.WriteDouble("/Channel/Parameter/R[u1,3]", 12.5);
            connection.WriteDouble("/Channel/Parameter/R[u1,4]", 1.5, 2.5, 3.5);
            connection.WriteUInt32("/Nck/State/sysTimeUdword", 4711u);

            Assert.Equal(12.5, connection.ReadDouble("/Channel/Parameter/R[u1,3]"));
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, connection.ReadDouble("/Channel/Parameter/R[u1,4]", 3));
            Assert.Equal(4711u, connection.ReadUInt32("/Nck/State/sysTimeUdword"));

            // An array lies on consecutive lines in the column of its name (R: column 1 of the channel's R parameters).
            var element = new NckAddress(new NckModule(NckAreas.Channel, NckModuleType.ArithmeticParameters), new NckRange(1, 1, 5));
            Assert.Equal(2.5, connection.ReadDouble(element));
            Assert.Equal(3.5, connection.ReadDouble(new NckToken(NckAreas.Channel, 1, 1, 6, NckModuleType.ArithmeticParameters)));
            Assert.Equal(new[] { 2.5, 3.5 }, connection.ReadDouble(NckDoubleArrayType.Of(element, 2)));

            Assert.Equal(new object[] { 12.5, 4711u }, connection.ReadValues("/Channel/Parameter/R[u1,3]", "/Nck/State/sysTimeUdword"));
            NckType r3 = NckDoubleType.Of((NckIdentity)"/Channel/Parameter/R[u1,3]");
            NckType r4 = NckDoubleArrayType.Of((NckIdentity)"/Channel/Parameter/R[u1,4]", 3);
            IDictionary<NckType, object> values = connection.Read(new[] { r3, r4 });
            Assert.Equal(12.5, values[r3]);
            Assert.Equal(new[] { 1.5, 2.5, 3.5 }, values[r4]);
            Assert.Equal(NckStatusCode.NoError, connection.GetStatus(r4).Code);
        }

        [Fact]
        public void GenericReadsAndWritesOfSeveralValuesTakeTheArrayOfTheirCount()
        {
            using NckDeviceConnection connection = Open();
            connection.WriteValue<double>("/Channel/Parameter/R[u1,64]", 64.25, -64.25);
            Assert.Equal(new[] { 64.25, -64.25 }, connection.ReadValues<double>("/Channel/Parameter/R[u1,64]", 2));
            Assert.Equal(new[] { -64.25 }, connection.ReadValue<double>("/Channel/Parameter/R[u1,65]", 1));

            connection.WriteValues<int>(At(20), 7, 8, 9);
            Assert.Equal(new[] { 7, 8, 9 }, connection.ReadValues<int>(At(20), 3));
        }

        [Fact]
        public void EachNcTypeIsWrittenAsScalarAndArrayAndReadBack()
        {
            using NckDeviceConnection connection = Open();

            connection.WriteBoolean(At(10), true);
            connection.WriteBoolean(At(11), true, false, true);
            connection.WriteChar(At(12), 'x');
            connection.WriteChar(At(13), 'a', 'b');
            connection.WriteByte(At(14), (sbyte)-5);
            connection.WriteByte(At(15), (sbyte)-5, (sbyte)6);
            connection.WriteInt16(At(16), (short)-300);
            connection.WriteInt16(At(17), (short)-300, (short)301);
            connection.WriteUInt16(At(18), (ushort)60000);
            connection.WriteUInt16(At(19), (ushort)1, (ushort)2);
            connection.WriteInt32(At(20), -70000);
            connection.WriteInt32(At(21), 1, -2, 3);
            connection.WriteUInt32(At(22), 4000000000u);
            connection.WriteUInt32(At(23), 1u, 2u);
            connection.WriteFloat(At(24), 1.25f);
            connection.WriteFloat(At(25), 1.25f, -2f);
            connection.WriteDouble(At(26), -3.5);
            connection.WriteDouble(At(27), 1.5, 2.5);
            connection.WriteString(At(28), "Hello NC");
            connection.Write(
                new KeyValuePair<NckType, object>(NckInt32Type.Of(At(29)), 29),
                new KeyValuePair<NckType, object>(NckDoubleArrayType.Of((NckIdentity)"/Channel/Parameter/R[u1,20]", 2), new[] { 20.5, 21.5 }));

            Assert.True(connection.ReadBoolean(At(10)));
            Assert.Equal(new[] { true, false, true }, connection.ReadBoolean(At(11), 3));
            Assert.Equal('x', connection.ReadChar(At(12)));
            Assert.Equal(new[] { 'a', 'b' }, connection.ReadChar(At(13), 2));
            Assert.Equal((sbyte)-5, connection.ReadByte(At(14)));
            Assert.Equal(new sbyte[] { -5, 6 }, connection.ReadByte(At(15), 2));
            Assert.Equal((short)-300, connection.ReadInt16(At(16)));
            Assert.Equal(new short[] { -300, 301 }, connection.ReadInt16(At(17), 2));
            Assert.Equal((ushort)60000, connection.ReadUInt16(At(18)));
            Assert.Equal(new ushort[] { 1, 2 }, connection.ReadUInt16(At(19), 2));
            Assert.Equal(-70000, connection.ReadInt32(At(20)));
            Assert.Equal(new[] { 1, -2, 3 }, connection.ReadInt32(At(21), 3));
            Assert.Equal(4000000000u, connection.ReadUInt32(At(22)));
            Assert.Equal(new uint[] { 1, 2 }, connection.ReadUInt32(At(23), 2));
            Assert.Equal(1.25f, connection.ReadFloat(At(24)));
            Assert.Equal(new[] { 1.25f, -2f }, connection.ReadFloat(At(25), 2));
            Assert.Equal(-3.5, connection.ReadDouble(At(26)));
            Assert.Equal(new[] { 1.5, 2.5 }, connection.ReadDouble(At(27), 2));
            Assert.Equal("Hello NC", connection.ReadString(At(28)));
            Assert.Equal(29, connection.ReadInt32(At(29)));
            Assert.Equal(21.5, connection.ReadDouble("/Channel/Parameter/R[u1,21]"));

            // A variable of the device's loaded definitions is written and read by its name alone.
            var device = new SinumerikDevice(Address);
            device.LoadVariables(DefFile.Parse("%_N_UGUD_DEF\nDEF NCK INT partCount\n"));
            using NckDeviceConnection defined = device.CreateConnection();
            defined.Open();
            defined.Connect();
            NckInt32Type partCount = NckInt32Type.Of((NckName)"partCount");
            defined.WriteInt32(partCount, 7);
            Assert.Equal(7, defined.ReadInt32(partCount));
        }

        [Fact]
        public void ValueObjectsAreWrittenAndReadInOneCall()
        {
            using NckDeviceConnection connection = Open();
            connection.WriteValues(new INckValue[]
            {
                new NckDouble((NckIdentity)"/Channel/Parameter/R[u1,30]", 30.5),
                new NckInt32(At(42), 42),
                new NckUInt32((NckIdentity)"/Nck/State/sysTimeUdword", 4712u),
                new NckString(NckStringType.Of(At(43), 10), "ten"),
            });

            var real = new NckDouble((NckIdentity)"/Channel/Parameter/R[u1,30]");
            var number = new NckInt32(At(42));
            var text = new NckString(NckStringType.Of(At(43), 10));
            var time = new NckUInt32((NckIdentity)"/Nck/State/sysTimeUdword");
            connection.ReadValues(new INckValue[] { real, number, text, time });

            Assert.Equal(30.5, real.Value);
            Assert.Equal(42, number.Value);
            Assert.Equal("ten", text.Value);
            Assert.Equal(4712u, time.Value);
            Assert.Equal(NckStatusCode.NoError, real.Status.Code);
            Assert.Equal(30.5, connection.ReadDouble("/Channel/Parameter/R[u1,30]"));

            connection.WriteValue(new NckInt32(At(42), -42));
            Assert.Equal(-42, connection.ReadValue<int>(number));
            Assert.Equal(-42, number.Value);
        }

        [Fact]
        public void TraceIsSetUpFromATraceSetupFile()
        {
            string path = Path.Combine(Path.GetTempPath(), $"nck-trace-{Guid.NewGuid():N}.txt");
            File.WriteAllText(path, "Header: servo trace\nVersion: 1.0\nBEGIN\nTrace: 3\nAxis: Z1\nSignal: ActPos\nDuration: 500\nTrigger: Start\nTriggerLevel: 20\nEND\n");
            try
            {
                NckTraceSetup setup = NckTraceSetup.CreateFromFile(path);
                Assert.Equal(3, setup.Trace.Number);
                Assert.Equal("Z1", setup.Axis.Name);

                using NckDeviceConnection connection = Open();
                connection.SinumerikTrace(setup);

                Assert.Equal(new[] { "3", "Z1", "ActPos", "500", "2", "20" }, this.device.GetPiServiceArguments("_N_TRACE_"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void FileIsDownloadedAndUploadedBackUnchanged()
        {
            // Longer than one PDU, so that download and upload take several blocks.
            byte[] program = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(1, 60).Select(i => $"N{i} G1 X{i} F100\n")) + "M30\n");
            NcFile file = NcFile.Create("/_N_MPF_DIR/_N_WIRE_MPF", program);

            using NckDeviceConnection connection = Open();
            connection.Download("/_N_MPF_DIR/_N_WIRE_MPF", file);
            NcFile uploaded = connection.Upload("/_N_MPF_DIR/_N_WIRE_MPF");

            Assert.Equal(file.Path, uploaded.Path);
            Assert.Equal(program, uploaded.Data.Value.ToArray());
            Assert.Equal(file.Length, uploaded.Length);
            Assert.Equal(file.Timestamp.AddTicks(-(file.Timestamp.Ticks % TimeSpan.TicksPerSecond)), uploaded.Timestamp);
        }

        // A variable the device does not hold, a name it does not know, a wrong type, a file it does not have.
        [Fact]
        public void UnknownVariableWrongTypeAndMissingFileEndInStatusAndNckException()
        {
            using NckDeviceConnection connection = Open();
            connection.WriteDouble("/Channel/Parameter/R[u1,50]", 50.5);

            NckDoubleType unknown = NckDoubleType.Of((NckIdentity)"/Channel/Parameter/R[u1,999]");
            NckException exception = Assert.Throws<NckException>(() => connection.ReadDouble(unknown));
            Assert.Equal(NckStatusCode.NoData, exception.Code);
            Assert.Equal(NckStatusCode.NoData, connection.GetStatus(unknown).Code);

            exception = Assert.Throws<NckException>(() => connection.ReadDouble("/Channel/Parameter/NoSuchName"));
            Assert.Equal(NckStatusCode.NoData, exception.Code);

            exception = Assert.Throws<NckException>(() => connection.ReadInt32("/Channel/Parameter/R[u1,50]"));
            Assert.Equal(NckStatusCode.DataTypeInconsistent, exception.Code);

            exception = Assert.Throws<NckException>(() => connection.Upload("/_N_MPF_DIR/_N_NONE_MPF"));
            Assert.Equal(NckStatusCode.BadRequest, exception.Code);
            Assert.Equal(NckStatusCode.BadRequest, connection.Status.Code);

            Assert.True(connection.IsConnected);
            Assert.Equal(50.5, connection.ReadDouble("/Channel/Parameter/R[u1,50]"));
        }
    }

    /// <summary>
    /// A device that goes away (the stand-in on 127.0.0.33), one that comes back, and one that never listened (127.0.0.39).
    /// </summary>
    public class NckLostDeviceTests
    {
        private const string Address = "127.0.0.33";

        // A lost device, and the watchdog that connects again.
        [Fact]
        public void LostDeviceEndsInSocketErrorAndTheWatchDogConnectsAgain()
        {
            var device = new StandInDevice(IPAddress.Parse(Address));
            device.Start();
            try
            {
                using NckDeviceConnection connection = new SinumerikDevice(Address).CreateConnection();
                connection.UseWatchDog = true;
                connection.WatchDogInterval = 200;
                int disconnected = 0;
                connection.Disconnected += (sender, e) => Interlocked.Increment(ref disconnected);
                connection.Open();
                connection.Connect();
                connection.WriteDouble("/Channel/Parameter/R[u1,3]", 1.5);

                device.Dispose();
                NckException exception = Assert.Throws<NckException>(() => connection.ReadDouble("/Channel/Parameter/R[u1,3]"));
                Assert.Equal(NckStatusCode.SocketError, exception.Code);
                Assert.Equal(NckStatusCode.SocketError, connection.Status.Code);
                Assert.Equal(1, disconnected);

                device = new StandInDevice(IPAddress.Parse(Address));
                device.Start();
                Assert.True(SpinWait.SpinUntil(() => connection.State == NckDeviceConnectionState.Connected, 15000));
                connection.WriteDouble("/Channel/Parameter/R[u1,3]", 2.5);
                Assert.Equal(2.5, connection.ReadDouble("/Channel/Parameter/R[u1,3]"));
            }
            finally
            {
                device.Dispose();
            }

            using NckDeviceConnection nowhere = new SinumerikDevice("127.0.0.39").CreateConnection();
            nowhere.Open();
            NckException refused = Assert.Throws<NckException>(() => nowhere.Connect());
            Assert.Equal(NckStatusCode.SocketError, refused.Code);
            Assert.Equal((int)SocketError.ConnectionRefused, refused.SocketCode);
        }
    }
}
