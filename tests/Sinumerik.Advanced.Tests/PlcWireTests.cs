using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using DeviceStandIn;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    using Simatic.Advanced;

    /// <summary>
    /// The PLC jobs over the wire: <see cref="SimaticDevice" /> and its connection against the stand-in device on 127.0.0.21.
    /// </summary>
    public class PlcWireTests : IClassFixture<PlcWireTests.StandIn>
    {
        private const string Address = "127.0.0.21";

        /// <summary>One stand-in device for the tests of this class.</summary>
        public sealed class StandIn : IDisposable
        {
            public StandIn()
            {
                this.Device = new StandInDevice(IPAddress.Parse(Address));
                this.Device.Name = "Wire test PLC";
                this.Device.SerialNumber = "S C-WIRE 4711";
                this.Device.Start();
                for (int number = 1; number <= 7; number++)
                {
                    this.Device.CreateDataBlock(number, 100);
                }
                this.Device.CreateDataBlock(8, 246);
            }

            public StandInDevice Device { get; }

            public void Dispose()
            {
                this.Device.Dispose();
            }
        }

        public class Motor : PlcObject
        {
            [PlcMember("DB4.DBW0")]
            public short Speed;

            [PlcMember("DB4.DBX2.0")]
            public bool Running;

            [PlcMember("DB4.DBD4")]
            public float Temperature;
        }

        public PlcWireTests(StandIn standIn)
        {
        }

        private static PlcDeviceConnection Open()
        {
            PlcDeviceConnection connection = new SimaticDevice(Address).CreateConnection();
            connection.Open();
            connection.Connect();
            return connection;
        }

        [Fact]
        public void SimaticDeviceOpensConnectsAndClosesWithStateEvents()
        {
            SimaticDevice device = new SimaticDevice(new IPDeviceEndPoint(Address, 0, 2), SimaticDeviceType.S7300);
            PlcDeviceConnection connection = device.CreateConnection();
            List<PlcDeviceConnectionState> states = new List<PlcDeviceConnectionState>();
            connection.StateChanged += (sender, e) => states.Add(e.NewState);

            connection.Open();
            connection.Connect();
            Assert.True(connection.IsConnected);
            connection.Close();

            Assert.False(connection.IsConnected);
            Assert.Equal(
                new[]
                {
                    PlcDeviceConnectionState.Opening, PlcDeviceConnectionState.Opened,
                    PlcDeviceConnectionState.Connecting, PlcDeviceConnectionState.Connected,
                    PlcDeviceConnectionState.Closing, PlcDeviceConnectionState.Closed,
                },
                states);
        }

        [Fact]
        public void ScalarsBitsArraysStringsDatesAndTimesAreReadBackAsWritten()
        {
            using PlcDeviceConnection connection = Open();

            connection.WriteByte(PlcByteType.Of("DB1.DBB0"), (byte)0x81);
            connection.WriteBoolean(PlcBooleanType.Of("DB1.DBX0.3"), true);
            connection.WriteChar(PlcCharType.Of("DB1.DBB1"), 'Z');
            connection.WriteInt16(PlcInt16Type.Of("DB1.DBW2"), (short)-1234);
            connection.WriteUInt16(PlcUInt16Type.Of("DB1.DBW4"), (ushort)60000);
            connection.WriteInt32(PlcInt32Type.Of("DB1.DBD6"), -123456789);
            connection.WriteUInt32(PlcUInt32Type.Of("DB1.DBD10"), 4000000000u);
            connection.WriteReal(PlcRealType.Of("DB1.DBD14"), 3.25f);
            connection.WriteLReal(PlcLRealType.Of("DB1.DBB18"), -2.5e100);
            connection.WriteString(PlcStringType.Of("DB1.DBB26", 16), "hello");
            connection.WriteDate(PlcDateType.Of("DB1.DBW46"), new DateTime(2024, 5, 17));
            connection.WriteDateTime(PlcDateTimeType.Of("DB1.DBB48"), new DateTime(2024, 5, 17, 13, 14, 15, 160));
            connection.WriteTime(PlcTimeType.Of("DB1.DBD56"), new TimeSpan(1, 1, 1, 1, 1));
            connection.WriteTimeOfDay(PlcTimeOfDayType.Of("DB1.DBD60"), new TimeSpan(0, 13, 14, 15, 160));
            connection.WriteS5Time(PlcS5TimeType.Of("DB1.DBW64"), TimeSpan.FromSeconds(12.3));
            connection.WriteInt16(PlcInt16ArrayType.Of("DB2.DBW0", 3), (short)1, (short)-2, (short)3);
            connection.WriteValues<int>(PlcAddress.Parse("DB2.DBD10"), 7, 8, 9);

            Assert.Equal((byte)0x89, connection.ReadByte(PlcByteType.Of("DB1.DBB0")));
            Assert.True(connection.ReadBoolean(PlcBooleanType.Of("DB1.DBX0.3")));
            Assert.False(connection.ReadBoolean(PlcBooleanType.Of("DB1.DBX0.4")));
            Assert.Equal('Z', connection.ReadChar(PlcCharType.Of("DB1.DBB1")));
            Assert.Equal((short)-1234, connection.ReadInt16(PlcInt16Type.Of("DB1.DBW2")));
            Assert.Equal((ushort)60000, connection.ReadUInt16(PlcUInt16Type.Of("DB1.DBW4")));
            Assert.Equal(-123456789, connection.ReadInt32(PlcInt32Type.Of("DB1.DBD6")));
            Assert.Equal(4000000000u, connection.ReadUInt32(PlcUInt32Type.Of("DB1.DBD10")));
            Assert.Equal(3.25f, connection.ReadReal(PlcRealType.Of("DB1.DBD14")));
            Assert.Equal(-2.5e100, connection.ReadLReal(PlcLRealType.Of("DB1.DBB18")));
            Assert.Equal("hello", connection.ReadString(PlcStringType.Of("DB1.DBB26", 16)));
            Assert.Equal(new DateTime(2024, 5, 17), connection.ReadDate(PlcDateType.Of("DB1.DBW46")));
            Assert.Equal(new DateTime(2024, 5, 17, 13, 14, 15, 160), connection.ReadDateTime(PlcDateTimeType.Of("DB1.DBB48")));
            Assert.Equal(new TimeSpan(1, 1, 1, 1, 1), connection.ReadTime(PlcTimeType.Of("DB1.DBD56")));
            Assert.Equal(new TimeSpan(0, 13, 14, 15, 160), connection.ReadTimeOfDay(PlcTimeOfDayType.Of("DB1.DBD60")));
            Assert.Equal(TimeSpan.FromSeconds(12.3), connection.ReadS5Time(PlcS5TimeType.Of("DB1.DBW64")));
            Assert.Equal(new short[] { 1, -2, 3 }, connection.ReadInt16(PlcInt16ArrayType.Of("DB2.DBW0", 3)));
            Assert.Equal(new[] { 7, 8, 9 }, connection.ReadValues<int>(PlcAddress.Parse("DB2.DBD10"), 3));
        }

        [Fact]
        public void SeveralValueObjectsAreWrittenAndReadInOneCall()
        {
            using PlcDeviceConnection connection = Open();

            connection.WriteValues(new PlcInt32("DB3.DBD0", 42), new PlcReal("DB3.DBD4", 1.5f), new PlcBoolean("DB3.DBX8.1", true));

            PlcInt32 number = new PlcInt32("DB3.DBD0");
            PlcReal real = new PlcReal("DB3.DBD4");
            PlcBoolean flag = new PlcBoolean("DB3.DBX8.1");
            connection.ReadValues(number, real, flag);

            Assert.Equal(42, number.Value);
            Assert.Equal(1.5f, real.Value);
            Assert.True(flag.Value);
            Assert.Equal(PlcStatusCode.NoError, number.Status.Code);
        }

        [Fact]
        public void PlcObjectIsWrittenAndReadWhole()
        {
            using PlcDeviceConnection connection = Open();

            connection.WriteObject(new Motor { Speed = 1200, Running = true, Temperature = 36.5f });
            Motor motor = connection.ReadObject<Motor>();

            Assert.Equal((short)1200, motor.Speed);
            Assert.True(motor.Running);
            Assert.Equal(36.5f, motor.Temperature);
        }

        [Fact]
        public void DeviceInfoAndDataBlockLengthAreReadFromTheDevice()
        {
            SimaticDevice device = new SimaticDevice(Address);

            IPlcDeviceInfo info = device.GetInfo();
            PlcBlockInfo block = device.GetBlock(PlcOperand.Parse("DB8"));

            Assert.Equal("Wire test PLC", info.Name);
            Assert.Equal("S C-WIRE 4711", info.ModuleSerial);
            Assert.True(block.Exists);
            Assert.Equal(246, block.Size);
            Assert.False(device.GetBlock(PlcOperand.Parse("DB99")).Exists);
        }

        [Fact]
        public void ReadingADataBlockThatDoesNotExistEndsInPlcException()
        {
            using PlcDeviceConnection connection = Open();

            PlcInt32Type type = PlcInt32Type.Of("DB99.DBD0");

            PlcException exception = Assert.Throws<PlcException>(() => connection.ReadInt32(type));

            Assert.Equal(PlcStatusCode.BlockNotFound, exception.Code);
            Assert.Equal(PlcStatusCode.BlockNotFound, connection.GetStatus(type).Code);
            Assert.True(connection.IsConnected);
        }

        [Fact]
        public void ConnectingWhereNothingListensEndsInPlcException()
        {
            PlcDeviceConnection connection = new SimaticDevice("127.0.0.29").CreateConnection();

            PlcException exception = Assert.Throws<PlcException>(() =>
            {
                connection.Open();
                connection.Connect();
            });

            Assert.Equal(PlcStatusCode.SocketError, exception.Code);
            Assert.False(connection.IsConnected);
        }
    }

    /// <summary>
    /// A PLC that goes away: the stand-in on 127.0.0.23, stopped while a connection is linked to it.
    /// </summary>
    public class PlcLostDeviceTests
    {
        private const string Address = "127.0.0.23";

        [Fact]
        public void ReadingFromADeviceThatWentAwayNamesTheSocketError()
        {
            var device = new StandInDevice(IPAddress.Parse(Address));
            device.Start();
            using PlcDeviceConnection connection = new SimaticDevice(Address).CreateConnection();
            connection.Open();
            connection.Connect();
            connection.WriteInt16(PlcInt16Type.Of("DB1.DBW0"), (short)7);
            device.Dispose();

            PlcException exception = Assert.Throws<PlcException>(() => connection.ReadInt16(PlcInt16Type.Of("DB1.DBW0")));
            Assert.Equal(PlcStatusCode.SocketError, exception.Code);
            Assert.Equal((int)SocketError.ConnectionReset, exception.SocketCode);
        }
    }
}
