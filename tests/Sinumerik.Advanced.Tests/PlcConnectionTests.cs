using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Sinumerik.Advanced.Tests
{
    using Simatic.Advanced;

    public class PlcConnectionTests
    {
        public class Motor : PlcObject
        {
            [PlcMember("DB4.DBW0")]
            public short Speed;

            [PlcMember("DB4.DBX2.0")]
            public bool Running;

            [PlcMember("DB4.DBD4")]
            public float Temperature;
        }

        private static PlcDeviceConnection OpenVirtual()
        {
            PlcDeviceConnection connection = new VirtualDevice("virtual").CreateConnection();
            connection.Open();
            connection.Connect();
            return connection;
        }

        [Fact]
        public void VirtualDeviceOpensWritesReadsBackAndClosesWithStateEvents()
        {
            VirtualDevice device = new VirtualDevice("virtual");
            PlcDeviceConnection connection = device.CreateConnection();
            List<PlcDeviceConnectionState> states = new List<PlcDeviceConnectionState>();
            connection.StateChanged += (sender, e) => states.Add(e.NewState);

            Assert.Equal(PlcDeviceConnectionState.Initial, connection.State);
            connection.Open();
            connection.Connect();
            Assert.True(connection.IsConnected);

            connection.WriteInt32(PlcInt32Type.Of("DB1.DBD0"), 123456);
            Assert.Equal(123456, connection.ReadInt32(PlcInt32Type.Of("DB1.DBD0")));

            connection.Close();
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
        public void ScalarsArraysAndABitAreReadBackAsWritten()
        {
            using PlcDeviceConnection connection = OpenVirtual();

            connection.WriteInt16(PlcInt16Type.Of("DB1.DBW10"), (short)-1234);
            connection.WriteReal(PlcRealType.Of("DB1.DBD12"), 3.25f);
            connection.WriteString(PlcStringType.Of("DB1.DBB20", 16), "hello");
            connection.WriteDate(PlcDateType.Of("DB1.DBW40"), new DateTime(2024, 5, 17));
            connection.WriteValues<int>(PlcAddress.Parse("DB2.DBD0"), 7, 8, 9);

            connection.WriteByte(PlcByteType.Of("DB1.DBB0"), (byte)0x81);
            connection.WriteBoolean(PlcBooleanType.Of("DB1.DBX0.3"), true);

            Assert.Equal((short)-1234, connection.ReadInt16(PlcInt16Type.Of("DB1.DBW10")));
            Assert.Equal(3.25f, connection.ReadReal(PlcRealType.Of("DB1.DBD12")));
            Assert.Equal("hello", connection.ReadString(PlcStringType.Of("DB1.DBB20", 16)));
            Assert.Equal(new DateTime(2024, 5, 17), connection.ReadDate(PlcDateType.Of("DB1.DBW40")));
            Assert.Equal(new[] { 7, 8, 9 }, connection.ReadValues<int>(PlcAddress.Parse("DB2.DBD0"), 3));

            Assert.True(connection.ReadBoolean(PlcBooleanType.Of("DB1.DBX0.3")));
            Assert.False(connection.ReadBoolean(PlcBooleanType.Of("DB1.DBX0.4")));
            Assert.Equal((byte)0x89, connection.ReadByte(PlcByteType.Of("DB1.DBB0")));

            PlcBinaryReader reader = new PlcBinaryReader(new System.IO.MemoryStream(new byte[] { 0, 1, 0, 2 }, 0, 4, false, true));
            Assert.Equal(((short)1, (short)2), (reader.ReadInt16(), reader.ReadInt16()));
        }

        [Fact]
        public void SeveralValueObjectsAreWrittenAndReadAtOnce()
        {
            using PlcDeviceConnection connection = OpenVirtual();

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
        public void ManyBitsWrittenAndReadAtOnceReadBackAsWritten()
        {
            using PlcDeviceConnection connection = OpenVirtual();
            Random random = new Random(8);
            PlcBoolean[] bits = Enumerable.Range(0, 2000).Select(i => new PlcBoolean($"DB8.DBX{i}.{i % 8}")).ToArray();
            PlcBoolean[] readBack = Enumerable.Range(0, 2000).Select(i => new PlcBoolean($"DB8.DBX{i}.{i % 8}")).ToArray();

            for (int round = 0; round < 25; round++)
            {
                bool[] written = bits.Select(bit => bit.Value = random.Next(2) == 1).ToArray();
                connection.WriteValues(bits);
                connection.ReadValues(readBack);
                Assert.Equal(written, readBack.Select(bit => bit.Value));
            }
        }

        [Fact]
        public void PlcObjectIsWrittenAndReadWhole()
        {
            using PlcDeviceConnection connection = OpenVirtual();

            connection.WriteObject(new Motor { Speed = 1200, Running = true, Temperature = 36.5f });
            Motor motor = connection.ReadObject<Motor>();

            Assert.Equal((short)1200, motor.Speed);
            Assert.True(motor.Running);
            Assert.Equal(36.5f, motor.Temperature);
            Assert.Equal((short)1200, connection.ReadInt16(PlcInt16Type.Of("DB4.DBW0")));
        }

        [Fact]
        public void ReadingOrConnectingBeforeOpenIsRefused()
        {
            using PlcDeviceConnection connection = new VirtualDevice().CreateConnection();

            Assert.Throws<InvalidOperationException>(() => connection.ReadInt32(PlcInt32Type.Of("DB1.DBD0")));
            Assert.Throws<InvalidOperationException>(() => connection.Connect());

            connection.Open();
            connection.Close();
            Assert.Equal(PlcDeviceConnectionState.Closed, connection.State);
            Assert.Throws<InvalidOperationException>(() => connection.ReadInt32(PlcInt32Type.Of("DB1.DBD0")));
        }

        [Fact]
        public void WritingAValueOfTheWrongTypeReportsBadDataType()
        {
            using PlcDeviceConnection connection = OpenVirtual();
            PlcInt32Type type = PlcInt32Type.Of("DB1.DBD0");

            PlcException exception = Assert.Throws<PlcException>(() => connection.WriteValue(type, (object)"text"));

            Assert.Equal(PlcStatusCode.BadDataType, exception.Code);
            Assert.Equal(PlcStatusCode.BadDataType, connection.GetStatus(type).Code);
        }

        [Fact]
        public void ADisposedConnectionCannotBeOpenedAgain()
        {
            PlcDeviceConnection connection = OpenVirtual();
            connection.Dispose();

            Assert.Equal(PlcDeviceConnectionState.Closed, connection.State);
            Assert.Throws<ObjectDisposedException>(() => connection.Open());
        }
    }
}
